/*
 * Writes a C# source file that declares an enum in the "<project>.Interface.Views" namespace, with
 * the given names sorted alphabetically as its members. Each name is first checked against an
 * identifier pattern. If any name fails, nothing is written and all names are logged as an error.
 * FormatEnumValues then rewrites the sorted array in place into indented, comma-separated member
 * lines.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

#pragma warning disable 0693

namespace BranoVex.Interface
{
    public static class GuiViewEnumGenerator
    {
        private const string TAB = "    ";
        private const string NAMESPACE_DECLARATION = "namespace {0}.Interface.Views";
        private const string CLASS_DECLARATION = "    public enum {0}";

        private static Regex enumValueRegex = new Regex("^[a-zA-Z0-9_]+$");
        


        public static void GenerateEnum(string projectName, string enumName, string generatedFolder, params string[] enumValues)
        {
            // Sorts the caller's array in place, so the generated members come out alphabetical
            // and any array passed in is left reordered.
            Array.Sort(enumValues);

            if (AllEnumValuesAreValid(enumValues))
            {
                // Plain concatenation adds no path separators, so both the separator after the
                // data path and the one before the file name must come from generatedFolder.
                var folder = Application.dataPath + generatedFolder;

                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                string relativePath = folder + enumName + ".cs";

                FormatEnumValues(enumValues);

                List<string> content = new List<string>();
                content.Add(string.Format(NAMESPACE_DECLARATION, projectName));
                content.Add("{");
                content.Add(string.Format(CLASS_DECLARATION, enumName));
                content.Add(TAB + "{");
                content.AddRange(enumValues);
                content.Add(TAB + "}");
                content.Add("}");
                File.WriteAllLines(relativePath, content.ToArray());
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                foreach (var value in enumValues)
                {
                    sb.Append(value + "\n");
                }
                Debug.LogError("Failed to generate enum because passed invalid enum value. Enum value must be characters and numbers only! \n" + sb);
            }

        }

        private static bool AllEnumValuesAreValid(string[] enumValues)
        {
            bool allValid = true;
            foreach (var value in enumValues)
            {
                // Allows letters, digits and underscores only. Checking stops at the first
                // failure, which is the only one logged as a warning.
                if (!enumValueRegex.IsMatch(value))
                {
                    Debug.LogWarning("Invalid enum value " + value);
                    allValid = false;
                    break;
                }
            }

            return allValid;
        }

        /// <summary>
        /// Example: {"Alpha","Beta"} becomes {"        Alpha,", "        Beta"}, with two tabs of
        /// indent and a comma on every entry but the last.
        /// </summary>
        private static void FormatEnumValues(string[] enumValues)
        {
            for (int i = 0; i < enumValues.Length; i++)
            {
                enumValues[i] = TAB + TAB + enumValues[i];
                if (i + 1 < enumValues.Length)
                {
                    enumValues[i] += ",";
                }
            }
        }
    }
}
