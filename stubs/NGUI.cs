// Stand-in for the NGUI pieces the game's scripts call: BetterList, ByteReader (CSV reading) and
// UITexture. Written from their callers; no rendering.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class BetterList<T>
{
    List<T> items = new List<T>();
    public int size { get { return items.Count; } }
    public T this[int i] { get { return items[i]; } set { items[i] = value; } }
    public void Add(T item) { items.Add(item); }
}

public class UITexture : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
}

public class ByteReader
{
    string mText;
    int mOffset;

    public ByteReader(TextAsset asset)
    {
        mText = Encoding.UTF8.GetString(asset.bytes).TrimStart('\uFEFF');
    }

    public BetterList<string> ReadCSVEx() { return ReadCSV(); }

    /// <summary>
    /// The next CSV line as its fields, or null at the end. Quoted fields may hold commas, line
    /// breaks and doubled quotes; blank lines are skipped.
    /// </summary>
    public BetterList<string> ReadCSV()
    {
        while (mOffset < mText.Length && (mText[mOffset] == '\r' || mText[mOffset] == '\n')) mOffset++;
        if (mOffset >= mText.Length) return null;

        BetterList<string> fields = new BetterList<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        for (; mOffset < mText.Length; mOffset++)
        {
            char c = mText[mOffset];
            if (quoted)
            {
                if (c != '"') field.Append(c);
                else if (mOffset + 1 < mText.Length && mText[mOffset + 1] == '"') field.Append(mText[++mOffset]);
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { fields.Add(field.ToString()); field.Length = 0; }
            else if (c == '\n') { mOffset++; break; }
            else if (c != '\r') field.Append(c);
        }
        fields.Add(field.ToString());
        return fields;
    }
}
