/*
 * Keeps INI-style settings in memory as tables that map section names to key/value pairs. The path
 * constructor parses a file through AddSetting, and GetSetting reads one pair. SaveSettings writes
 * each section as a header followed by its key=value lines and replaces the target file. A parser
 * made with the empty constructor starts with no sections and is filled through AddSetting before
 * saving.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace WelroTia
{
    class IniParser
    {
        // 섹션 -> (키 -> 값), 저장 순서 유지
        private Dictionary<string, Dictionary<string, string>> dicSection = new Dictionary<string, Dictionary<string, string>>();

        public IniParser()
        {
        }

        // 파일이 없으면 FileNotFoundException
        public IniParser(string strPath)
        {
            // Pairs that appear before the first [header] are stored under this starting section
            // name.
            string strSection = "";
            foreach (string strRead in File.ReadAllLines(strPath))
            {
                // Only the whole line is trimmed, so "ID = abc" gives the key "ID " and the value
                // " abc".
                string strLine = strRead.Trim();
                if (strLine.StartsWith("[") && strLine.EndsWith("]"))
                {
                    strSection = strLine.Substring(1, strLine.Length - 2);
                }
                else if (strLine.IndexOf('=') > 0)
                {
                    // 값은 base64 라 '=' 로 끝남: 첫 '=' 에서만 나눔
                    int nPos = strLine.IndexOf('=');
                    // Example: "PW=ab==" gives nPos 2, key "PW" and value "ab==". Lines with no
                    // '=', or with '=' as the first character, are skipped by the test above.
                    AddSetting(strSection, strLine.Substring(0, nPos), strLine.Substring(nPos + 1));
                }
            }
        }

        public string GetSetting(string strSection, string strKey)
        {
            Dictionary<string, string> dicKey;
            string strValue;
            // Returns null instead of throwing when either the section or the key is missing.
            // Callers supply their defaults with ??.
            if (dicSection.TryGetValue(strSection, out dicKey) && dicKey.TryGetValue(strKey, out strValue))
            {
                return strValue;
            }
            return null;
        }

        public void AddSetting(string strSection, string strKey, string strValue)
        {
            if (!dicSection.ContainsKey(strSection))
            {
                dicSection[strSection] = new Dictionary<string, string>();
            }
            // A repeated key overwrites the earlier value, so the last occurrence read from a file
            // wins.
            dicSection[strSection][strKey] = strValue;
        }

        public void SaveSettings(string strPath)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, Dictionary<string, string>> section in dicSection)
            {
                sb.AppendLine("[" + section.Key + "]");
                foreach (KeyValuePair<string, string> item in section.Value)
                {
                    sb.AppendLine(item.Key + "=" + item.Value);
                }
            }
            File.WriteAllText(strPath, sb.ToString());
        }
    }
}
