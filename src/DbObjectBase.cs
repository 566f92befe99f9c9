using System;
using System.Collections.Generic;
using System.Reflection;
using Mono.Data.Sqlite;

/// <summary>
/// A row of the table named like the class; its columns map to the public fields of the same name.
/// </summary>
public class DbObjectBase<T> where T : new()
{
    public static List<T> GetAllDataFromDb(bool isEncrypted)
    {
        List<T> list = new List<T>();
        using (SqliteCommand cmd = DbManagerEx.GetInstance(isEncrypted).dbConnection.CreateCommand())
        {
            cmd.CommandText = "SELECT * FROM " + typeof(T).Name;
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    T row = new T();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        FieldInfo field = typeof(T).GetField(reader.GetName(i));
                        if (field == null || reader.IsDBNull(i))
                        {
                            continue;
                        }
                        Type type = field.FieldType;
                        field.SetValue(row, type.IsEnum ? Enum.ToObject(type, reader.GetInt64(i)) : Convert.ChangeType(reader.GetValue(i), type));
                    }
                    list.Add(row);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Writes every public field of this row back by id. With isTransaction the write runs in a
    /// transaction of its own; without it, it joins the one the caller holds.
    /// </summary>
    public void UpdateDataToDb(bool isEncrypted, bool isTransaction)
    {
        FieldInfo[] fields = GetType().GetFields();
        string[] sets = new string[fields.Length];
        object[] values = new object[fields.Length];
        for (int i = 0; i < fields.Length; i++)
        {
            sets[i] = fields[i].Name + "=@p" + i;
            values[i] = fields[i].GetValue(this);
            if (values[i] is Enum)
            {
                values[i] = Convert.ToInt32(values[i]);
            }
        }

        DbManager db = DbManagerEx.GetInstance(isEncrypted);
        SqliteTransaction trans = isTransaction ? db.dbConnection.BeginTransaction() : null;
        db.ExecuteNonQuery("UPDATE " + GetType().Name + " SET " + string.Join(",", sets) + " WHERE id=@p" + Array.FindIndex(fields, f => f.Name == "id"), values);
        if (trans != null)
        {
            trans.Commit();
        }
    }
}
