/*
 * Loads game data from a bundled SQLite database when the scene starts, copying it from streaming
 * assets into persistent storage the first time and zeroing the achievement counters at that
 * point. It then walks the Block table, retags each matching library block, replaces its BlockInfo
 * with a component chosen by tag, and fills that component's fields from AttributesView by
 * reflection. Ball rows get the same treatment through BallView. The log string gathers progress
 * text and is printed once at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;



public class SQLiteManager : MonoBehaviour {

	private SQLiteDB db;
	/// <summary>
	/// Accumulates progress messages during Start so they go out in a single Debug.Log.
	/// </summary>
	private string log;

	private BlockLibrary blockLibrary;
	private BallLibrary ballLibrary;

	// Use this for initialization
	void Start () {
		// Requires scene objects named exactly BlockLibrary and BallLibrary carrying those
		// components.
		blockLibrary = GameObject.Find ("BlockLibrary").GetComponent<BlockLibrary>();
		ballLibrary = GameObject.Find ("BallLibrary").GetComponent<BallLibrary> ();

		db = new SQLiteDB ();

		log = string.Empty;
		string	fileName = "OilDB.db";
		byte[] bytes = null;

		string	path = Application.streamingAssetsPath + "/" + fileName;
		log += "asset path is: " + path;

		WWW www = new WWW(path);
		Download(www);
		bytes = www.bytes;
		if (bytes != null) {			
			string stream2 = Application.persistentDataPath + "/OilDB2.db";
			// Only when no persistent copy exists are the database copied and the counters reset;
			// later runs reuse the existing file, so data written there persists.
			if (!System.IO.File.Exists (stream2)) {
				using (var fileStream = new FileStream (stream2, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite)) {
					fileStream.Write(bytes, 0, bytes.Length);
					log += "\nCopy database from streaminAssets to persistentDataPath: " + stream2;
				}

				//ACHIEVEMENTS - GLOBALS
				PlayerPrefs.SetInt ("Balls_Shot", 0);
				PlayerPrefs.SetInt ("Laser_Destroyed_Ball", 0);
				PlayerPrefs.SetInt ("Spikes_Destroyed_Ball", 0);
				PlayerPrefs.SetInt ("Portals_Used", 0);
				PlayerPrefs.SetInt ("Burnt_Balls", 0);
				PlayerPrefs.SetInt ("Wood_Destroyed", 0);
				PlayerPrefs.SetInt ("Bombs_Destroyed", 0);
				PlayerPrefs.SetInt ("2Shots_Finish", 0);
				PlayerPrefs.SetInt ("Green_Ball_Used", 0);
				PlayerPrefs.SetInt ("Played_Game", 0);
			}

			db.Open (stream2);
			log += "\nDatabase created! named stream: stream2";

			SQLiteQuery sqlQuery = new SQLiteQuery (db, "SELECT * FROM Block;");

			while (sqlQuery.Step ()) {
				string blockNumber = sqlQuery.GetString ("BlockNumber");
				Block block = blockLibrary.GetBlockByName (blockNumber);
				// Rows whose BlockNumber has no block in the library are skipped.
				if (!block) {
					continue;
				}
				string tag = sqlQuery.GetString ("BlockTag");
				block.gameObject.tag = tag;
				// The old BlockInfo is removed first so the component added below becomes the only
				// BlockInfo the later GetComponent call can return; the true flag permits
				// destroying it on assets.
				DestroyImmediate(block.gameObject.GetComponent<BlockInfo>() ,true);	//tirei blockInfo do blockLibrary

				// The tag read from the row picks the component type; any tag not listed, like
				// GroundBlock, falls back to a plain BlockInfo.
				switch (block.gameObject.tag) {
				case "RockObstacle":
					block.gameObject.AddComponent("RockBlock");
					break;
				case "MetalObstacle":
					block.gameObject.AddComponent("MetalBlock");
					break;
				case "IceObstacle":
					block.gameObject.AddComponent("IceBlock");
					break;
				case "ExplosionObstacle":
					block.gameObject.AddComponent("ExplosionBlock");
					break;
				case "Oil":
					block.gameObject.AddComponent("OilBlock");
					break;
				case "PowerUp":
					block.gameObject.AddComponent("PowerUpBlock");
					break;
				case "SlopeObstacle":
					block.gameObject.AddComponent("SlopeBlock");
					break;
				case "JumperObstacle":
					block.gameObject.AddComponent("JumperBlock");
					break;
				case "MultiBallBlock":
					block.gameObject.AddComponent("MultiBallBlock");
					break;
				case "MagnetPlusObstacle":
					block.gameObject.AddComponent("MagnetPlusBlock");
					break;
				case "MagnetMinusObstacle":
					block.gameObject.AddComponent("MagnetMinusBlock");
					break;
				case "FanObstacle":
					block.gameObject.AddComponent("FanBlock");
					break;
				case "PortalBlock":
					block.gameObject.AddComponent("PortalBlock");
					break;
				case "SpikeBlock":
					block.gameObject.AddComponent("SpikeBlock");
					break;
				case "LaserBlock":
					block.gameObject.AddComponent("LaserBlock");
					break;
				case "GroundBlock":
					block.gameObject.AddComponent("BlockInfo");
					break;
				case "WoodBlock":
					block.gameObject.AddComponent("WoodBlock");
					break;
				case "FlowerBlock":
					block.gameObject.AddComponent("FlowerBlock");
					break;
				default :
					block.gameObject.AddComponent("BlockInfo");
					break;
				}


				// Relies on every added component being a BlockInfo or deriving from it.
				BlockInfo info = block.gameObject.GetComponent<BlockInfo> ();

				info.blockID = sqlQuery.GetInteger ("BlockID");
				SQLiteQuery sqlQueryBlockAttrib = new SQLiteQuery (db, "SELECT * FROM AttributesView WHERE BlockID='" + info.blockID.ToString () + "'");

				while (sqlQueryBlockAttrib.Step()) { 
					string name = sqlQueryBlockAttrib.GetString ("Attrib");
					string value = sqlQueryBlockAttrib.GetString("Value");
					// Values arrive as strings, so only public string fields accept them; an
					// unknown name (GetField returns null) or a field of another type throws and
					// is just logged.
					try{	info.GetType().GetField(name).SetValue (info, value);
					}catch{ Debug.Log ("Not a valid field name"); }
				}
				sqlQueryBlockAttrib.Release();
			}

			sqlQuery.Release();
			sqlQuery = new SQLiteQuery (db, "SELECT * FROM Ball;");

			while (sqlQuery.Step ()) {
				BallInfo ball = ballLibrary.GetBallByName(sqlQuery.GetString ("BallName"));
				ball.gameObject.tag = sqlQuery.GetString ("BallTag");
				ball.ballID = sqlQuery.GetString ("BallID");

				// Single quotes are doubled for the SQL literal, so an ID a'b becomes 'a''b'.
				SQLiteQuery querySelect = new SQLiteQuery (db, "SELECT * FROM BallView WHERE BallID='" + (ball.ballID == null ? null : ball.ballID.Replace ("'", "''")) + "'");

				while (querySelect.Step()) { 
					string name = querySelect.GetString ("Attrib");
					string value = querySelect.GetString("Value");
					try{	ball.GetType().GetField(name).SetValue (ball, value);
					}catch{ Debug.Log ("Not a valid ball field name"); }
				}
				querySelect.Release();
			}
			sqlQuery.Release();

			// Closed only after every query has been released.
			db.Close ();

			Debug.Log (log);
		}
	}
	
	IEnumerator Download(WWW www)
	{
		yield return www;
	}
}
