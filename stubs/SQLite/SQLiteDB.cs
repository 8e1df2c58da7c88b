// A small replacement for the SQLite kit the game's scripts used. It keeps the same calls
// (new SQLiteDB(), Open, Close) and hands the work on to SQLitePCLRaw.
using System;
using SQLitePCL;

public class SQLiteDB
{
    // The native library is set up once, before the first connection is made.
    static SQLiteDB()
    {
        Batteries_V2.Init();
    }

    private sqlite3 handle;

    // The open connection, or null when the database is not open.
    internal sqlite3 Handle
    {
        get { return handle; }
    }

    // Opens the file for reading and writing, creating it when it does not exist. Throws when the
    // file cannot be opened. An already open connection is closed first.
    public void Open(string path)
    {
        Close();

        sqlite3 db;
        int rc = raw.sqlite3_open_v2(path, out db, raw.SQLITE_OPEN_READWRITE | raw.SQLITE_OPEN_CREATE, null);
        if (rc != raw.SQLITE_OK)
        {
            string message = db != null ? raw.sqlite3_errmsg(db).utf8_to_string() : raw.sqlite3_errstr(rc).utf8_to_string();
            if (db != null)
            {
                raw.sqlite3_close_v2(db);
            }
            throw new Exception("SQLite could not open '" + path + "': " + message);
        }
        handle = db;
    }

    // Closes the connection. Queries that were never released do not block this: SQLite closes
    // the connection once the last of them is finalized. Calling Close twice does nothing.
    public void Close()
    {
        if (handle != null)
        {
            raw.sqlite3_close_v2(handle);
            handle = null;
        }
    }
}
