// A small replacement for the SQLite kit the game's scripts used. It keeps the same calls
// (new SQLiteQuery(db, sql), Bind, Step, GetInteger, GetString, Release) and hands the work on
// to SQLitePCLRaw.
using System;
using System.Collections.Generic;
using SQLitePCL;

public class SQLiteQuery
{
    private sqlite3 db;
    private sqlite3_stmt stmt;
    private int nextParameter = 1;
    private Dictionary<string, int> columns;

    // Prepares the statement. Throws when SQLite rejects the SQL (for example a table that does
    // not exist).
    public SQLiteQuery(SQLiteDB db, string query)
    {
        this.db = db.Handle;

        sqlite3_stmt prepared;
        int rc = raw.sqlite3_prepare_v2(this.db, query, out prepared);
        if (rc != raw.SQLITE_OK)
        {
            string message = raw.sqlite3_errmsg(this.db).utf8_to_string();
            if (prepared != null)
            {
                raw.sqlite3_finalize(prepared);
            }
            throw new Exception("SQLite could not prepare '" + query + "': " + message);
        }
        stmt = prepared;

        // Column names are known once the statement is prepared. SQLite compares names without
        // regard to case, and the first column with a given name wins.
        columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        if (stmt != null)
        {
            int count = raw.sqlite3_column_count(stmt);
            for (int i = 0; i < count; i++)
            {
                string name = raw.sqlite3_column_name(stmt, i).utf8_to_string();
                if (name != null && !columns.ContainsKey(name))
                {
                    columns.Add(name, i);
                }
            }
        }
    }

    // Binds the next ? parameter, in order from the first.
    public void Bind(int value)
    {
        Check(raw.sqlite3_bind_int(Statement(), nextParameter, value));
        nextParameter++;
    }

    // Binds the next ? parameter. A null string is bound as NULL.
    public void Bind(string value)
    {
        if (value == null)
        {
            Check(raw.sqlite3_bind_null(Statement(), nextParameter));
        }
        else
        {
            Check(raw.sqlite3_bind_text(Statement(), nextParameter, value));
        }
        nextParameter++;
    }

    // True while a row is available. A statement that returns no rows (UPDATE, INSERT, DELETE)
    // runs on the first call and returns false. Throws on an error.
    public bool Step()
    {
        int rc = raw.sqlite3_step(Statement());
        if (rc == raw.SQLITE_ROW)
        {
            return true;
        }
        if (rc == raw.SQLITE_DONE)
        {
            return false;
        }
        throw new Exception("SQLite step failed: " + raw.sqlite3_errmsg(db).utf8_to_string());
    }

    // The named column of the current row as an integer. NULL gives 0; other values follow
    // SQLite's own conversion.
    public int GetInteger(string column)
    {
        return raw.sqlite3_column_int(Statement(), Column(column));
    }

    // The named column of the current row as text. NULL gives null; other values follow SQLite's
    // own conversion.
    public string GetString(string column)
    {
        sqlite3_stmt s = Statement();
        int index = Column(column);
        if (raw.sqlite3_column_type(s, index) == raw.SQLITE_NULL)
        {
            return null;
        }
        return raw.sqlite3_column_text(s, index).utf8_to_string();
    }

    // Finalizes the statement. Calling Release twice does nothing.
    public void Release()
    {
        if (stmt != null)
        {
            raw.sqlite3_finalize(stmt);
            stmt = null;
        }
    }

    private sqlite3_stmt Statement()
    {
        if (stmt == null)
        {
            throw new Exception("SQLiteQuery has been released or holds no statement.");
        }
        return stmt;
    }

    private int Column(string column)
    {
        int index;
        if (column == null || !columns.TryGetValue(column, out index))
        {
            throw new Exception("SQLiteQuery has no column named '" + column + "'.");
        }
        return index;
    }

    private void Check(int rc)
    {
        if (rc != raw.SQLITE_OK)
        {
            throw new Exception("SQLite bind failed: " + raw.sqlite3_errmsg(db).utf8_to_string());
        }
    }
}
