/*
 * Keeps a writable copy of the bundled SQLite database in persistent storage, and on later starts
 * refreshes its content tables while keeping the player's progress. Start runs as a coroutine: it
 * reads OilDB.db from streaming assets through WWW and waits on Download until the bytes arrive.
 * If OilDB2.db does not exist yet, the bytes are written straight to it. Otherwise they go to
 * OilDB2_Temp.db, the VersionNumber of both files is compared, and the tables are rewritten from
 * the scratch copy only when the bundled version is higher. The log field gathers messages along
 * the way and is printed once at the end.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CopyDBFile : MonoBehaviour
{
	/// <summary>
	/// Connection to the persistent OilDB2.db. It is only opened in the branch where that file
	/// already exists.
	/// </summary>
	private SQLiteDB db;
	/// <summary>
	/// Text collected during Start and written to the console in a single Debug.Log call at the
	/// end.
	/// </summary>
	private string log;

	// Use this for initialization
	IEnumerator  Start ()
	{
        Debug.Log("Copy DB AWAKE");
		db = new SQLiteDB();
		log = string.Empty;

        string dbfilename = "OilDB.db";
        byte[] dataByte = null;

        Debug.Log("UNITY_ANDROID");
        // Streaming assets can sit inside a packed archive on some platforms, so the file is read
        // through a WWW request rather than with the File APIs.
        string dbpath = Application.streamingAssetsPath+"/"+dbfilename;
        log += "asset path is: " + dbpath;

        WWW www = new WWW(dbpath);

        yield return StartCoroutine(Download(www));   
        dataByte = www.bytes;
           
        // A missing or empty download skips all copying and only logs "bytes null". An existing
        // OilDB2.db is then left untouched.
        if(dataByte != null && dataByte.Length > 0)
        {
            string filename = Application.persistentDataPath + "/OilDB2.db";
            // First run: the bundled bytes become the working database as they are, with no
            // version check and without opening db.
            if (!System.IO.File.Exists(filename))
            {
                Debug.Log("Copy DB File doesn't exist");
                using (FileStream fs = new FileStream(filename, FileMode.Create,
                                                FileAccess.Write, FileShare.ReadWrite))
                {
                    fs.Write(dataByte, 0, dataByte.Length);
                                   
                   
                    log += " Copy database from streaminAssets to persistentDataPath: " + filename;

                }


            }

            else
            {
                Debug.Log("Copy DB File exist");                
                // The bundled copy goes to a scratch file so both databases can be opened side by
                // side. FileMode.Create truncates any scratch file left from an earlier start.
                string tempFilename = Application.persistentDataPath + "/OilDB2_Temp.db";
                using (FileStream fs = new FileStream(tempFilename, FileMode.Create,
                                                FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    fs.Write(dataByte, 0, dataByte.Length);
                    
                    log += "\nCopy database from streaminAssets to persistentDataPath: " + tempFilename;

                }


                // Reads the installed version. The loop keeps the value of the last Version row,
                // and an empty table leaves 0.
                db.Open(filename);
                SQLiteQuery currentQr = new SQLiteQuery(db,"SELECT * FROM Version;");
                double currentVersion = 0;
                while (currentQr.Step())
                {
                    currentVersion = currentQr.GetInteger("VersionNumber");
                }
                currentQr.Release();
                
                SQLiteDB tempDb = new SQLiteDB();
                tempDb.Open(tempFilename);
                
                SQLiteQuery tempQr = new SQLiteQuery (tempDb,"SELECT * FROM Version;");
				double dbVersion = 0;
                while (tempQr.Step())
                {
                    dbVersion = tempQr.GetInteger("VersionNumber");
                }
                tempQr.Release();

                // Example: installed version 3 and bundled version 4 start the merge; 4 against 4,
                // or a bundled 2, leave the installed data as it is. VersionNumber is read as an
                // integer and widened to double for this comparison.
                if(dbVersion > currentVersion)
                {
                    //delete Block dtb                    
                    currentQr = new SQLiteQuery (db,"DELETE FROM Block;");
                    currentQr.Step();
                    currentQr.Release();

                    // Block, MapBlocks and Tutorials keep nothing from the installed file. Each is
                    // emptied and then refilled row by row from the scratch copy. BlockName is
                    // inserted as an empty string rather than copied.
                    tempQr = new SQLiteQuery (tempDb,"SELECT * FROM Block;");
                    while (tempQr.Step())
                    {
                        // A new statement is prepared and released for each copied row, so every
                        // insert runs through its own query object.
                        currentQr = new SQLiteQuery (db,"INSERT INTO Block (BlockID,BlockNumber,BlockName,BlockTag) VALUES (?,?,?,?);");
                        currentQr.Bind(tempQr.GetInteger("BlockID"));
                        currentQr.Bind(tempQr.GetString("BlockNumber"));
                        currentQr.Bind(string.Empty);
                        currentQr.Bind(tempQr.GetString("BlockTag"));                    
                        currentQr.Step();
                        currentQr.Release();
                    }
                    tempQr.Release();

                    
                    //delete Map dtb
                    currentQr = new SQLiteQuery (db,"DELETE FROM MapBlocks;");
                        currentQr.Step();
                    currentQr.Release();

                    
                    tempQr = new SQLiteQuery (tempDb,"SELECT * FROM MapBlocks;");
                    while (tempQr.Step())
                    {
                       
                        // Only these fifteen MapBlocks columns are carried over. Any other column
                        // in the installed table takes its default for the new rows.
                        currentQr = new SQLiteQuery (db,"INSERT INTO MapBlocks (BlockName,MapID,ColumnRow,MoveRight,MoveLeft,PatrolAxis,FanRotation,PortalColor,LaserOff,LaserOn,LaserHeat,FlowerOff,FlowerOn,FlowerHeat,SpikeRotation) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?);");
                        currentQr.Bind(tempQr.GetString("BlockName"));
                        currentQr.Bind(tempQr.GetInteger("MapID"));
                        currentQr.Bind(tempQr.GetString("ColumnRow"));
                        currentQr.Bind(tempQr.GetInteger("MoveRight"));
                        currentQr.Bind(tempQr.GetInteger("MoveLeft"));
                        currentQr.Bind(tempQr.GetInteger("PatrolAxis"));
                        currentQr.Bind(tempQr.GetInteger("FanRotation"));
                        currentQr.Bind(tempQr.GetInteger("PortalColor"));
                        currentQr.Bind(tempQr.GetString ("LaserOff"));
                        currentQr.Bind(tempQr.GetString ("LaserOn")); 
                        currentQr.Bind(tempQr.GetString ("LaserHeat"));
                        currentQr.Bind(tempQr.GetString ("FlowerOff"));
                        currentQr.Bind(tempQr.GetString ("FlowerOn"));
                        currentQr.Bind(tempQr.GetString ("FlowerHeat"));
                        currentQr.Bind(tempQr.GetInteger("SpikeRotation"));
                      
                        currentQr.Step();
                        currentQr.Release();
                    }
                    tempQr.Release();

					//delete Tutorials
					currentQr = new SQLiteQuery (db,"DELETE FROM Tutorials;");
						currentQr.Step();
					currentQr.Release();

					// Tutorials are replaced the same way, copying title, ID and name.
					tempQr = new SQLiteQuery (tempDb,"SELECT * FROM Tutorials;");
					while (tempQr.Step())
					{
						currentQr = new SQLiteQuery (db,"INSERT INTO Tutorials (TutorialTitle,TutorialID,TutorialName) VALUES (?,?,?);");
						currentQr.Bind(tempQr.GetString("TutorialTitle"));
						currentQr.Bind(tempQr.GetInteger("TutorialID"));
						currentQr.Bind(tempQr.GetString("TutorialName"));
						currentQr.Step();
						currentQr.Release();
					}
					tempQr.Release();

                    //delete World Table and also Unlocked setting is in this table
                    currentQr = new SQLiteQuery(db, "SELECT * FROM World;");
                    // Progress is saved before the delete. Each installed World row's Unlocked
                    // value is written onto the scratch row with the same WorldID, so the reinsert
                    // below carries it back. Worlds missing from the scratch copy match nothing,
                    // and worlds new in the scratch copy keep their bundled value.
                    while (currentQr.Step())
                    {
                         // OR IGNORE lets a constraint clash skip that one row instead of failing
                         // the statement.
                         tempQr = new SQLiteQuery (tempDb,"UPDATE OR IGNORE World SET Unlocked='" + currentQr.GetInteger("Unlocked") + "' WHERE WorldID='"+currentQr.GetInteger("WorldID") +"'");
                         tempQr.Step();
                         tempQr.Release();
                    }
                    currentQr.Release();

                    // The order matters: deleting before the copy-back above would lose the
                    // unlocked state.
                    currentQr = new SQLiteQuery (db,"DELETE FROM World;");
                    currentQr.Step();
                    currentQr.Release();
                    
                    tempQr = new SQLiteQuery (tempDb,"SELECT * FROM World;");
                    while (tempQr.Step())
                    {
                        currentQr = new SQLiteQuery (db,"INSERT INTO World (WorldID,Name,Icon,Unlocked,StarsToUnlock,WOrder) VALUES (?,?,?,?,?,?);");
                        currentQr.Bind(tempQr.GetInteger("WorldID"));
                        currentQr.Bind(tempQr.GetString ("Name"));
                        currentQr.Bind(tempQr.GetString("Icon"));
                        currentQr.Bind(tempQr.GetInteger("Unlocked"));
                        currentQr.Bind(tempQr.GetInteger("StarsToUnlock"));
                        currentQr.Bind(tempQr.GetInteger("WOrder"));
                        currentQr.Step();
                        currentQr.Release();
                    }
                    tempQr.Release();


                    //delete Levels Table
                    currentQr = new SQLiteQuery(db, "SELECT * FROM Levels;");
                    // Levels keep both Unlocked and Stars the same way, matched on LevelID,
                    // through two separate updates per installed row. Example: installed level 12
                    // with Unlocked 1 and Stars 3 sets those values on scratch level 12 before the
                    // table is rebuilt.
                    while (currentQr.Step())
                    {

                        tempQr = new SQLiteQuery(tempDb, "UPDATE Levels SET Unlocked='" + currentQr.GetInteger("Unlocked") + "' WHERE LevelID='" + currentQr.GetInteger("LevelID") + "'");
                        tempQr.Step();
                        tempQr.Release();

                        tempQr = new SQLiteQuery(tempDb, "UPDATE Levels SET Stars='" + currentQr.GetInteger("Stars") + "' WHERE LevelID='" + currentQr.GetInteger("LevelID") + "'");
                        tempQr.Step();
                        tempQr.Release();
                    }
                    currentQr.Release();
                    currentQr = new SQLiteQuery (db,"DELETE FROM Levels;");
                    currentQr.Step();
                    currentQr.Release();
                    
                    tempQr = new SQLiteQuery (tempDb,"SELECT * FROM Levels;");
                    while (tempQr.Step())
                    {
                        // The thirteen Bind calls fill the placeholders in column-list order, so
                        // their order has to follow the column list exactly.
                        currentQr = new SQLiteQuery (db,"INSERT INTO Levels (TutorialID,NumberOfBalls,LevelID,WorldID,LevelNumber,LevelName,LevelBG,LevelTime,Stars,StarsToUnlock,Type,Unlocked,MapID) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?);");
                        currentQr.Bind(tempQr.GetInteger("TutorialID"));
                        currentQr.Bind(tempQr.GetInteger("NumberOfBalls"));
                        currentQr.Bind(tempQr.GetInteger("LevelID"));
                        currentQr.Bind(tempQr.GetInteger("WorldID"));
                        currentQr.Bind(tempQr.GetString("LevelNumber"));
                        
                        currentQr.Bind(tempQr.GetString("LevelName"));
                        currentQr.Bind(tempQr.GetString("LevelBG"));
                        currentQr.Bind(tempQr.GetInteger("LevelTime"));
                        currentQr.Bind(tempQr.GetInteger("Stars"));
                        currentQr.Bind(tempQr.GetInteger("StarsToUnlock"));
                        currentQr.Bind(tempQr.GetString("Type"));
                        currentQr.Bind(tempQr.GetInteger("Unlocked"));
                        currentQr.Bind(tempQr.GetInteger("MapID"));
                        currentQr.Step();
                        currentQr.Release();
                    }
                    tempQr.Release();


                    //delete IAP Table
                    currentQr = new SQLiteQuery(db, "SELECT * FROM InAppPurchase;");
                    // In-app purchases keep their Unlocked flag the same way, matched on IAPID,
                    // before the table is rebuilt from the scratch copy.
                    while (currentQr.Step())
                    {

                        tempQr = new SQLiteQuery(tempDb, "UPDATE InAppPurchase SET Unlocked='" + currentQr.GetInteger("Unlocked") + "' WHERE IAPID='" + currentQr.GetInteger("IAPID") + "'");
                        tempQr.Step();
                        tempQr.Release();
                    }
                    currentQr.Release();
                    currentQr = new SQLiteQuery (db,"DELETE FROM InAppPurchase;");
                    currentQr.Step();
                    currentQr.Release();
                    
                    tempQr = new SQLiteQuery (tempDb,"SELECT * FROM InAppPurchase;");
                    while (tempQr.Step())
                    {
                        currentQr = new SQLiteQuery (db,"INSERT INTO InAppPurchase (IAPID,Description,AppleID,AndroidID,Unlocked) VALUES (?,?,?,?,?);");
                        currentQr.Bind(tempQr.GetInteger("IAPID"));
                        currentQr.Bind(tempQr.GetInteger("Description"));
                        currentQr.Bind(tempQr.GetInteger("AppleID"));
                        currentQr.Bind(tempQr.GetInteger("AndroidID"));
                        currentQr.Bind(tempQr.GetInteger("Unlocked"));
                        currentQr.Step();
                        currentQr.Release();
                    }
                    tempQr.Release();

	            } 
				// Both connections are closed, merged or not. The scratch file stays on disk and
				// is overwritten on the next start.
				db.Close();
				tempDb.Close();
    
            }
        }
        else
        {
            log += "\n bytes null";
        }
        // The log is printed on every path, including the one where nothing was copied.
        Debug.Log(log);
	}


    /// <summary>
    /// Yielding the WWW object suspends this coroutine until the request finishes, which in turn
    /// lets Start resume.
    /// </summary>
    IEnumerator Download(WWW www)   
    {
        yield return www;
    }

	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnGUI ()
	{
	}
}
