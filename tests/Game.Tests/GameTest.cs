using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test gets an empty engine, its own data folder and the bundled database in
    // StreamingAssets, as the player has it on a first run.
    public abstract class GameTest : IDisposable
    {
        protected readonly string dataPath;

        protected GameTest()
        {
            Host.Reset();
            GameManager.instance = null;
            dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            Screen.width = 1024;
            Screen.height = 768;
        }

        protected string PlayerDatabase { get { return Path.Combine(dataPath, "OilDB2.db"); } }

        // Runs CopyDBFile as the splash scene does.
        protected void InstallDatabase()
        {
            new GameObject("CopyDBFile").AddComponent<CopyDBFile>();
            Host.Step();
            Host.Step();
        }

        // The GameManager the splash scene makes, started for one frame.
        protected GameManager StartGame()
        {
            if (!File.Exists(PlayerDatabase)) InstallDatabase();
            GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
            Host.Step();
            return game;
        }

        // A query on the player's database, read as Unity's SQLite kit reads it.
        protected int ReadInt(string sql, string column, params object[] values)
        {
            return Query(PlayerDatabase, sql, (query, row) => row ? query.GetInteger(column) : -1, values);
        }

        // A statement on the player's database, installed first when missing.
        protected void Sql(string sql, params object[] values)
        {
            if (!File.Exists(PlayerDatabase)) InstallDatabase();
            Run(PlayerDatabase, sql, values);
        }

        // A statement run on a database file, its values bound as Unity's SQLite kit binds them.
        protected static void Run(string file, string sql, params object[] values)
        {
            Query(file, sql, (query, row) => 0, values);
        }

        // Runs the statement once and reads the query with whether it gave a row.
        protected static T Query<T>(string file, string sql, Func<SQLiteQuery, bool, T> read, params object[] values)
        {
            var db = new SQLiteDB();
            db.Open(file);
            var query = new SQLiteQuery(db, sql);
            foreach (object value in values)
                if (value is int number) query.Bind(number); else query.Bind((string)value);
            T result = read(query, query.Step());
            query.Release();
            db.Close();
            return result;
        }

        public virtual void Dispose()
        {
            Host.Reset();
            GameManager.instance = null;
            try { Directory.Delete(dataPath, true); } catch (IOException) { }
        }
    }
}
