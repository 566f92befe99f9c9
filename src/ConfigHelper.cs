/*
 * Loads a CSV TextAsset from the Resources path filePath and maps each row's first column to its
 * second, throwing if the first row is missing or has fewer than two columns.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ConfigHelper
{
	public static Dictionary<string, string> GetConfigMap(string filePath)
	{
		Dictionary<string,string> result = new Dictionary<string, string>();

        TextAsset text = Resources.Load(filePath, typeof(TextAsset)) as TextAsset;

            ByteReader reader = new ByteReader(text);

            BetterList<string> line = reader.ReadCSV();
            if (line == null || line.size < 2)
            {
                throw new Exception(
                    "csv format error => " + filePath);
            }

            while(line != null)
            {
                // A repeated key makes Dictionary.Add throw.
                result.Add(line[0],line[1]);
                line = reader.ReadCSV();
            }
		return result;
	}
}
