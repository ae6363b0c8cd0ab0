/*
 * Gives the game's texts by id from the table Resources/Localization/Text.csv. Its first line
 * names the columns: "id", then one per language by its SystemLanguage name (English,
 * ChineseSimplified, ...). A text comes from the system language's column, or from English when
 * that column is missing or empty. Fields holding commas, quotes or line breaks are quoted, with
 * "" for a quote. The table is read on the first request.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace ZendaRa
{
    public static class LTLocalization
    {
        const string TABLE_PATH = "Localization/Text";
        const string DEFAULT_LANGUAGE = "English";

        private static Dictionary<string, string> textDictionary;

        public static string GetText(string id)
        {
            if (textDictionary == null)
            {
                Load();
            }
            string text;
            if (textDictionary.TryGetValue(id, out text))
            {
                return text;
            }
            Debug.LogWarning("No text for id " + id);
            return id;
        }

        static void Load()
        {
            textDictionary = new Dictionary<string, string>();
            TextAsset table = Resources.Load<TextAsset>(TABLE_PATH);
            if (table == null)
            {
                Debug.LogError("No text table at " + TABLE_PATH);
                return;
            }
            List<List<string>> rows = ReadCsv(table.text);
            if (rows.Count == 0)
            {
                return;
            }
            int language = rows[0].IndexOf(Application.systemLanguage.ToString());
            int english = rows[0].IndexOf(DEFAULT_LANGUAGE);
            for (int i = 1; i < rows.Count; i++)
            {
                string text = Cell(rows[i], language);
                textDictionary[rows[i][0]] = string.IsNullOrEmpty(text) ? Cell(rows[i], english) : text;
            }
        }

        static string Cell(List<string> row, int column)
        {
            return (column > 0 && column < row.Count) ? row[column] : string.Empty;
        }

        static List<List<string>> ReadCsv(string csv)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            // A line break outside quotes (or the end of the text) ends a row; blank lines are skipped.
            for (int i = 0; i <= csv.Length; i++)
            {
                char c = i < csv.Length ? csv[i] : '\n';
                if (quoted)
                {
                    if (c != '"')
                    {
                        field.Append(c);
                    }
                    else if (i + 1 < csv.Length && csv[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',' || c == '\n')
                {
                    row.Add(field.ToString());
                    field.Length = 0;
                    if (c == '\n')
                    {
                        if (row.Count > 1 || row[0].Length > 0)
                        {
                            rows.Add(row);
                        }
                        row = new List<string>();
                    }
                }
                else if (c != '\r')
                {
                    field.Append(c);
                }
            }
            return rows;
        }
    }
}
