/*
 * Wraps the persistent OilDB2.db game database with read and write helpers for settings,
 * tutorials, achievements, levels, worlds, collectables and in-app purchase flags. The constructor
 * opens one connection through getDBFile and keeps it in db for every method except BuildMap,
 * which opens and closes its own. Each query is built, stepped and released inside a try block,
 * except in getNumberOfStars and BuildMap. On failure, readers fall back to null, 0, -1, false or
 * an empty string, and writers return false or only log. Single-row lookups return from inside the
 * loop after releasing the query, so only the first matching row counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class DatabaseGetter
{
	/// <summary>
	/// Shared connection opened once in the constructor. It may be null if opening failed, and no
	/// method here closes it.
	/// </summary>
	private SQLiteDB db;

    /// <summary>
    /// The connection is ready as soon as the object exists, so no separate open call is needed.
    /// </summary>
    public DatabaseGetter()
    {
        db = getDBFile();
               
    }

    /// <summary>
    /// Returns null when opening fails, after logging why. Every query method then throws inside its
    /// try block and falls back to its default value.
    /// </summary>
    private SQLiteDB getDBFile()
    {       

        // The connection object is created outside the try block. On failure it is dropped and
        // null is returned instead.
        SQLiteDB db = new SQLiteDB();
        string log = string.Empty;
        try
        {
            // Get file path in writeable persistentPath     
            string filename = Application.persistentDataPath + "/OilDB2.db";
            db.Open(filename);
            return db;
        }
        catch (Exception e)
        {
            log += "\nTest Fail with Exception " + e.ToString();
            log += "\n\n Did you copy db into StreamingAssets ?\n";
            Debug.Log(log);
            return null;
        }
    }
	
    /// <summary>
    /// Returns an empty list when the table has no rows and null on any error, so callers get two
    /// different "nothing" results.
    /// </summary>
    public List<TutorialInfo> getTutorials()
    {     


        List<TutorialInfo> tutorialList = new List<TutorialInfo>();   
        try{

            SQLiteQuery qr = new SQLiteQuery(db, "SELECT * FROM Tutorials;");
            while (qr.Step())
            {
                TutorialInfo cInfo = new TutorialInfo();
                cInfo.tutorialID = qr.GetInteger("TutorialID");
                cInfo.tutorialName = qr.GetString("TutorialName");
                cInfo.tutorialTitle = qr.GetString("TutorialTitle");
                tutorialList.Add(cInfo);
            }
            qr.Release();
            return tutorialList;
    
        }
        catch{
            Debug.Log("Error getting Tutorials");
            return null;
        }

    }


	/// <summary>
	/// Only the first Settings row is read; the method returns from inside the loop, after
	/// releasing the query. No row or an error both give false.
	/// </summary>
	public bool getSoundSettings() {

        try
        {

            SQLiteQuery qr = new SQLiteQuery(db, "SELECT * FROM Settings;");
            while (qr.Step())
            {
                // Any stored value other than 1 counts as sound off.
                bool sound = qr.GetInteger("Sound") == 1;
                qr.Release();
                return sound;
            }
            qr.Release();
        }
        catch {

            return false;
        }
        return false;

	}

    /// <summary>
    /// Same first-row pattern as getSoundSettings. -1 marks both an empty Settings table and a
    /// failed query, so a real control type stored as -1 could not be told apart from them.
    /// </summary>
    public int getControlsSettings()
    {
        try
        {
            SQLiteQuery qr = new SQLiteQuery(db, "SELECT * FROM Settings;");
            while (qr.Step())
            {
                int controlType = qr.GetInteger("ControlType");
                qr.Release();
                return controlType;
            }
            qr.Release();
        }
        catch
        {

            return -1;
        }
        return -1;
    }

    /// <summary>
    /// An empty string marks no row or an error. A stored empty language looks the same as those
    /// cases.
    /// </summary>
    public string getLanguageSettings()
    {

        try
        {
            SQLiteQuery qr = new SQLiteQuery(db, "SELECT * FROM Settings;");
            while (qr.Step())
            {
                string language = qr.GetString("Language");
                qr.Release();
                return language;
            }
            qr.Release();
        }
        catch
        {

            return string.Empty;
        }
        return string.Empty;

    }
	/// <summary>
	/// There is no WHERE clause, so every Settings row is updated, while the readers use only the
	/// first row. true is returned once Step runs without throwing, including when the table is
	/// empty.
	/// </summary>
	public bool updateSoundSettings(bool b)
	{
        try
        {
            // true is stored as 1 and false as 0, the same encoding getSoundSettings reads back.
            int soundState = ((b == true) ? 1 : 0);
            SQLiteQuery qr;
            qr = new SQLiteQuery(db, "UPDATE Settings SET Sound='" + soundState + "'");
            qr.Step();
            qr.Release();
            return true;
        }
        catch
        {
            return false;
        }
	}

    /// <summary>
    /// The integer is written as given, with no range check. A stored -1 would later read back the
    /// same as the failure value of getControlsSettings.
    /// </summary>
    public bool updateControlSettings(int i)
    {
        try
        {
            SQLiteQuery qr;
            qr = new SQLiteQuery(db, "UPDATE Settings SET ControlType='" + i + "'");
            qr.Step();
            qr.Release();
            return true;
        }
        catch
        {
            return false;
        }
    }
    public bool updateLanguageSettings(string s)
    {
        try
        {
            SQLiteQuery qr;
            // The language is bound as a parameter. null becomes an empty string, which
            // getLanguageSettings returns as if nothing were set.
            qr = new SQLiteQuery(db, "UPDATE Settings SET Language=?");
            qr.Bind(s ?? string.Empty);
            qr.Step();
            qr.Release();
            return true;
        }
        catch
        {
            return false;
        }
    }

	/// <summary>
	/// Sets Unlocked to 1 for the given IAPID. An ID with no row matches nothing and still returns
	/// true, since an UPDATE that changes no rows is not an SQLite error.
	/// </summary>
	public bool updateIAP(int inAppPurchaseID)
	{
        try
        {
            SQLiteQuery qr;
            qr = new SQLiteQuery(db, "UPDATE InAppPurchase SET Unlocked='1' WHERE IAPID='" + inAppPurchaseID + "'");
            qr.Step();
            qr.Release();
            return true;
        }
        catch
        {
            return false;
        }
	}
    /// <summary>
    /// Same pattern as updateIAP, applied to the Achievements table and keyed on AchievementID.
    /// </summary>
    public bool updateAchievements(int achievementID)
    {
        try
        {
            SQLiteQuery qr;
            qr = new SQLiteQuery(db, "UPDATE Achievements SET Unlocked='1' WHERE AchievementID='" + achievementID + "'");
            qr.Step();
            qr.Release();
            return true;
        }
        catch
        {
            return false;
        }
    }

	/// <summary>
	/// Reads every achievement row into an AchievementsInfo. An empty table gives an empty list,
	/// and an error gives null after a log line.
	/// </summary>
	public List<AchievementsInfo> getAchievements()
    {
        
       List<AchievementsInfo> achievementsList = new List<AchievementsInfo>();
       
        try{

            SQLiteQuery qr2 = new SQLiteQuery(db, "SELECT * FROM Achievements;");
            while (qr2.Step())
            {
                AchievementsInfo achvInfo = new AchievementsInfo();
                achvInfo.achievementID = qr2.GetInteger("AchievementID");
                achvInfo.beforeDescription = qr2.GetString("BeforeDescription");
                achvInfo.afterDescription = qr2.GetString("AfterDescription");
                achvInfo.iconName = qr2.GetString("IconName");
                achvInfo.gamecenterID = qr2.GetString("GameCenterID");
                achvInfo.androidID= qr2.GetString("AndroidID");

                achvInfo.unlocked = qr2.GetInteger("Unlocked");
                achvInfo.amount = qr2.GetInteger("Amount");
                achievementsList.Add(achvInfo);
            }
            qr2.Release();
            return achievementsList ;
    
        }
        catch{
            Debug.Log("Error getting achievements");
            return null;
        }
	}
    /// <summary>
    /// An unknown ID and a query error both return 0, so neither can be told apart from "locked".
    /// </summary>
    public int isAchievementUnlocked(int achievementID)
    {
        try
        {
           SQLiteQuery qr = new SQLiteQuery(db,"SELECT * FROM Achievements WHERE AchievementID='" + achievementID + "';");
            while (qr.Step())
            {
                int unlocked = qr.GetInteger("Unlocked");
                qr.Release();
                return unlocked;
            }            
            qr.Release();
        }
        catch
        {
            Debug.Log("error in isAchievementUnlocked");
        }

        return 0;
    }
    /// <summary>
    /// This method and the three after it share one shape: the first row for the ID supplies a
    /// single text column, and an unknown ID or an error gives an empty string.
    /// </summary>
    public string getAchievementTextByID(int achievementID)
    {
        try
        {
            SQLiteQuery qr = new SQLiteQuery(db, "SELECT * FROM Achievements WHERE AchievementID='" + achievementID + "';");
            while (qr.Step())
            {
                string value = qr.GetString("AfterDescription");
                qr.Release();
                return value;
            }
            qr.Release();
        }
        catch
        {
            Debug.Log("error in isAchievementUnlocked");
        }

        return string.Empty;
    }
    public string getAchievementIconByID(int achievementID)
    {
        try
        {
            SQLiteQuery qr = new SQLiteQuery(db, "SELECT * FROM Achievements WHERE AchievementID='" + achievementID + "';");
            while (qr.Step())
            {
                string value = qr.GetString("IconName");
                qr.Release();
                return value;
            }
            qr.Release();
        }
        catch
        {
            Debug.Log("error in isAchievementUnlocked");
        }

        return string.Empty;
    }
    public string getAchievementGCIDByID(int achievementID)
    {
        try
        {
            SQLiteQuery qr = new SQLiteQuery(db, "SELECT * FROM Achievements WHERE AchievementID='" + achievementID + "';");
            while (qr.Step())
            {
                string value = qr.GetString("GameCenterID");
                qr.Release();
                return value;
            }
            qr.Release();
        }
        catch
        {
            Debug.Log("error in isAchievementUnlocked");
        }

        return string.Empty;
    }

    public string getAchievementAndroidIDByID(int achievementID)
    {
        try
        {
            SQLiteQuery qr = new SQLiteQuery(db, "SELECT * FROM Achievements WHERE AchievementID='" + achievementID + "';");
            while (qr.Step())
            {
                string value = qr.GetString("AndroidID");
                qr.Release();
                return value;
            }
            qr.Release();
        }
        catch
        {
            Debug.Log("error in isAchievementUnlocked");
        }

        return string.Empty;
    }

	/// <summary>
	/// Stars is set to exactly the value passed, with no comparison to the stored count here.
	/// Errors are only logged, and the caller gets no result.
	/// </summary>
	public void updateNumberOfStars(int levelID,int stars)
	{
        try
        {
            SQLiteQuery qr;
            qr = new SQLiteQuery(db, "UPDATE Levels SET Stars='" + stars + "' WHERE LevelID='" + levelID + "'");
            qr.Step();
            qr.Release();
        }
        catch
        {
            Debug.Log("Error unlocking level");
        }
	}

	/// <summary>
	/// Sets Unlocked to 1 for the level. Errors are only logged and nothing is returned, so the
	/// caller cannot tell whether a row changed.
	/// </summary>
	public void unlockLevel( int levelID)
	{
        try
        {
            SQLiteQuery qr;
            qr = new SQLiteQuery(db, "UPDATE Levels SET Unlocked='1' WHERE LevelID='" + levelID + "'");
		qr.Step();
            qr.Release();
        }
        catch
        {
            Debug.Log("Error unlocking level");
        }

    }

    public void unlockWorld(int worldID)
    {
        try
        {
            SQLiteQuery qr;
            qr = new SQLiteQuery(db, "UPDATE World SET Unlocked='1' WHERE WorldID='" + worldID + "'");
            qr.Step();
            qr.Release();
        }
        catch
        {
            Debug.Log("Error unlocking world");
        }
    }

    /// <summary>
    /// Returns the stored Unlocked value of the first matching row. Unknown IDs and errors both
    /// give 0.
    /// </summary>
    public int isLevelUnlocked(int levelID)
    {
        try
        {
            SQLiteQuery qr = new SQLiteQuery(db, "SELECT * FROM Levels WHERE LevelID='" + levelID + "';");
            while (qr.Step())
            {
                int unlocked = qr.GetInteger("Unlocked");
                qr.Release();
                return unlocked;
            }
            qr.Release();
        }
        catch
        {
            Debug.Log("error in isLevelUnlocked");
        }

        return 0;
    }

    /// <summary>
    /// Unlike the methods around it, this one has no try block, so query errors reach the caller.
    /// An unknown LevelID still gives 0.
    /// </summary>
    public int getNumberOfStars(int levelID)
    {
        SQLiteQuery qr = new SQLiteQuery(db, "SELECT * FROM Levels WHERE LevelID='" + levelID + "';");
            while (qr.Step())
            {
                int stars = qr.GetInteger("Stars");
                qr.Release();
                return stars;
            }
        qr.Release();
        return 0;
    }


    /// <summary>
    /// Builds one LevelInfo per Levels row in the order the query returns them. An empty table
    /// gives an empty list, and an error gives null after logging.
    /// </summary>
    public List<LevelInfo> getLevels(){        

        List<LevelInfo> levelsList = new List<LevelInfo>();

        try{

            SQLiteQuery qr2 = new SQLiteQuery(db, "SELECT * FROM Levels;");
            while (qr2.Step())
            {
                LevelInfo lInfo = new LevelInfo();
                lInfo.worldID = qr2.GetInteger("WorldID");
                lInfo.levelID = qr2.GetInteger("LevelID");
                lInfo.levelName = qr2.GetString("LevelName");
                lInfo.levelBG = qr2.GetString("LevelBG");
                lInfo.levelTime = qr2.GetInteger("LevelTime");
                lInfo.starsToUnlock = qr2.GetInteger("StarsToUnlock");
                lInfo.stars = qr2.GetInteger("Stars");
                lInfo.type = qr2.GetString("Type");
                lInfo.unlocked = qr2.GetInteger("Unlocked");
                lInfo.levelNumber = qr2.GetString("LevelNumber");
                lInfo.mapID = qr2.GetInteger("MapID");
                lInfo.numberOfBalls = qr2.GetInteger("NumberOfBalls");
                lInfo.tutorialID = qr2.GetInteger("TutorialID");

                levelsList.Add(lInfo);
            }
            qr2.Release();
            return levelsList ;
    
        }
        catch{
            Debug.Log("Error getting levels");
            return null;
        }

    }

    /// <summary>
    /// Maps the Name, Icon and WOrder columns onto worldName, iconName and order. Errors give null
    /// after logging.
    /// </summary>
    public List<WorldInfo> getWorlds()
    {
        List<WorldInfo> worldsList = new List<WorldInfo>();

        try
        {

            SQLiteQuery qr2 = new SQLiteQuery(db, "SELECT * FROM World;");
            while (qr2.Step())
            {
                WorldInfo wInfo = new WorldInfo();
                wInfo.worldID = qr2.GetInteger("WorldID");
                wInfo.worldName = qr2.GetString("Name");
                wInfo.iconName = qr2.GetString("Icon");
                wInfo.unlocked = qr2.GetInteger("Unlocked");
                wInfo.starsToUnlock = qr2.GetInteger("StarsToUnlock");
                wInfo.order = qr2.GetInteger("WOrder");
                wInfo.token = qr2.GetInteger("Token");
                worldsList.Add(wInfo);
            }
            qr2.Release();
            return worldsList;

        }
        catch
        {
            Debug.Log("Error getting Worlds");
            return null;
        }
    }

    /// <summary>
    /// Unlike the other list readers, the error path here returns null without a log line.
    /// </summary>
    public List<CollectableInfo> getCollectables()
    {
        List<CollectableInfo> collectableList = new List<CollectableInfo>();

        try
        {

            SQLiteQuery qr2 = new SQLiteQuery(db, "SELECT * FROM Collectables;");
            while (qr2.Step())
            {
                CollectableInfo cInfo = new CollectableInfo();
                cInfo.collectableID = qr2.GetInteger("CollectableID");
                cInfo.collectableName = qr2.GetString("Name");
                cInfo.collectableImage = qr2.GetString("Icon");
                cInfo.worldID= qr2.GetInteger("WorldID");
                cInfo.levelID = qr2.GetInteger("LevelID");
                collectableList.Add(cInfo);
            }
            qr2.Release();
            return collectableList;

        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// The argument is matched against MapID. The query uses a second connection from getDBFile,
    /// separate from the shared db field, which is closed at the end.
    /// </summary>
    public void BuildMap(int LevelID)
    {

        // The target map comes from the BlocksManager on the scene object named CharacterPanel.
        // GameObject.Find returns null when no such object exists, so it must be in the scene
        // before this is called.
        BlockMap map = GameObject.Find("CharacterPanel").gameObject.GetComponent<BlocksManager>().map;
        //* get Blocks from Map dtb ***
        SQLiteDB db = getDBFile();
        SQLiteQuery qr = new SQLiteQuery(db, "SELECT * FROM MapBlocks WHERE MapID=" + LevelID.ToString() + ";");
        while (qr.Step())
        {

            // ColumnRow holds "column,row". For "3,5" the block goes to column 3, row 5, on layer
            // 0. Convert.ToInt16 throws on text that is not numeric or lies outside the Int16
            // range.
            string[] rc = qr.GetString("ColumnRow").Split(new char[] { ',' });
            // The block library is looked up again for every row.
            BlockLibrary lib = GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>();
            Block b = lib.GetBlockByName(qr.GetString("BlockName"));
            //** Instantiate is neccesary 
            Block clone = UnityEngine.Object.Instantiate(b) as Block;
            // Restores the library name, which Instantiate changes by appending "(Clone)".
            clone.name = b.name;
            map.SetBlockAt(System.Convert.ToInt16(rc[0]), System.Convert.ToInt16(rc[1]), 0, clone, true);
            clone.SetVariant(qr.GetInteger("BlockVariant"));

            // The block is read back from the map after placement, and its BlockInfo is filled
            // from the same row.
            Block block = map.GetBlockAt(System.Convert.ToInt16(rc[0]), System.Convert.ToInt16(rc[1]), 0);
            block.gameObject.GetComponent<BlockInfo>().MovingLeft = qr.GetInteger("MoveLeft");
            block.gameObject.GetComponent<BlockInfo>().MovingRight = qr.GetInteger("MoveRight");

            // Offsets and speed are stored as text and parsed with float.Parse, which throws on
            // text that is not a number. With no try block here, such a row stops the build before
            // RefreshMap and before the query and connection are released.
            block.gameObject.GetComponent<BlockInfo>().xOffset = float.Parse(qr.GetString("XOffset"));
            block.gameObject.GetComponent<BlockInfo>().yOffset = float.Parse(qr.GetString("YOffset"));

            block.gameObject.GetComponent<BlockInfo>().patrolAxis = (PatrollingEntity.PatrolAxis) qr.GetInteger("PatrolAxis");
            block.gameObject.GetComponent<BlockInfo>().Speed = float.Parse(qr.GetString("Speed"));

            // Type-specific settings are chosen by the GameObject tag. A tag with no branch here
            // keeps only the common BlockInfo values.
            if (block.gameObject.tag == "FanObstacle")
            {
                block.gameObject.GetComponent<FanBlock>().fanRotation = (FanBlock.FanRotaion)qr.GetInteger("FanRotation");
            }
            if (block.gameObject.tag == "PortalBlock")
            {
                block.gameObject.GetComponent<PortalBlock>().portalColor = (PortalBlock.PortalColor)qr.GetInteger("PortalColor");
            }
            if (block.gameObject.tag == "LaserBlock")
            {
                block.gameObject.GetComponent<LaserBlock>().offTime = float.Parse(qr.GetString("LaserOff"));
                block.gameObject.GetComponent<LaserBlock>().onTime = float.Parse(qr.GetString("LaserOn"));
                block.gameObject.GetComponent<LaserBlock>().heatTime = float.Parse(qr.GetString("LaserHeat"));
            }
            if (block.gameObject.tag == "FlowerBlock")
            {
                block.gameObject.GetComponent<FlowerBlock>().offTime = float.Parse(qr.GetString("FlowerOff"));
                block.gameObject.GetComponent<FlowerBlock>().onTime = float.Parse(qr.GetString("FlowerOn"));
                block.gameObject.GetComponent<FlowerBlock>().heatTime = float.Parse(qr.GetString("FlowerHeat"));
            }
            if (block.gameObject.tag == "SpikeBlock")
            {
                block.gameObject.GetComponent<SpikeBlock>().spikeRotation = (SpikeBlock.SpikeRotaion)qr.GetInteger("SpikeRotation");
            }
            // LaserBlock is checked a second time to set its rotation, after the timing values
            // above.
            if (block.gameObject.tag == "LaserBlock")
            {
                block.gameObject.GetComponent<LaserBlock>().laserRotation = (LaserBlock.LaserRotaion)qr.GetInteger("LaserRotation");
            }
        }
        // The map is refreshed once, after every row has been placed.
        map.RefreshMap();
        qr.Release();
        db.Close();
    }

}
