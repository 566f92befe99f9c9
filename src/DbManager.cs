using Mono.Data.Sqlite;

public class DbManager
{
    public SqliteConnection dbConnection;

    /// <summary>
    /// Opens the database; an encrypted one is opened with configMap["db_pwd"].
    /// </summary>
    public DbManager(string connectionString, bool isEncrypted)
    {
        if (isEncrypted)
        {
            connectionString += ";Password=" + GameData.configMap["db_pwd"];
        }

        dbConnection = new SqliteConnection(connectionString);
        dbConnection.Open();
    }

    public void ChangePassword(string pwd)
    {
        dbConnection.ChangePassword(pwd);
    }

    /// <summary>
    /// Runs one statement whose values are bound in order as @p0, @p1 ...
    /// </summary>
    public int ExecuteNonQuery(string sql, params object[] values)
    {
        using (SqliteCommand cmd = dbConnection.CreateCommand())
        {
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return cmd.ExecuteNonQuery();
        }
    }

    public void CloseSqlConnection()
    {
        dbConnection.Close();
    }
}
