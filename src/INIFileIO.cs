/*
 * Reads key values from INI data held either in a file at a path, through the Win32
 * GetPrivateProfileString call, or in a stream that is parsed once into a dictionary keyed by
 * section, then a ']', then the key. Writes go only through WritePrivateProfileString on the path.
 * Clear drops the stream and the parsed values, so later reads use the path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace RenreTor
{
    class INIFileIO
    {
        public string path;
        Stream localIniStream;

        [DllImport("kernel32")]
        static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        static extern int GetPrivateProfileString(string section, string key, string def, System.Text.StringBuilder retVal, int size, string filePath);
        Dictionary<string, string> localIniMap = new Dictionary<string, string>();
        public INIFileIO(string INIPath)
        {
            path = INIPath;
        }

        public INIFileIO(Stream iniStream)
        {
            localIniStream = iniStream;
        }

        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, this.path);
        }


        public string IniReadValue(string Section, string Key)
        {
            //If no ini file was initialized, use the path option
            if (localIniStream == null)
            {
                try
                {
                    // Values longer than 254 characters are cut, as the 255-character buffer also
                    // holds the terminator.
                    System.Text.StringBuilder temp = new System.Text.StringBuilder(255);
                    GetPrivateProfileString(Section, Key, "", temp, 255, this.path);
                    return temp.ToString();
                }
                catch (Exception)
                {
                    return "";
                }
            }
            //..otherwise parse the ini stream that was used
            else
            {
                // The first read parses the whole stream and closes it; after that CanRead is
                // false and reads use the map filled then.
                if (localIniStream.CanRead)
                {
                    StreamReader reader = new StreamReader(localIniStream);
                    string section = "";
                    while (!reader.EndOfStream)
                    {
                        string line = reader.ReadLine();
                        if (line.StartsWith("["))
                            section = line.Trim('[', ']');
                        // Each line with '=' is stored under the current section plus ']' plus its
                        // key; a key seen again later replaces the earlier value.
                        string[] kvpair = line.Split('=');
                        if (kvpair.Length > 1)
                            localIniMap[section + "]" + kvpair[0]] = kvpair[1];
                    }
                    localIniStream.Close();
                }
                // A missing key returns "", as the path branch does.
                if (localIniMap.ContainsKey(Section + "]" + Key))
                    return localIniMap[Section + "]" + Key];
                else
                    return "";
            }


        }


        public void Clear()
        {
            localIniStream = null;
            this.localIniMap.Clear();
        }
    }
}
