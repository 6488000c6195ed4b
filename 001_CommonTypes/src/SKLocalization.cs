/*
 * Loads a language table from a spreadsheet-style XML export into a key-to-text dictionary and
 * keeps it in the static Instance, which the SK helpers query. LoadLocalization builds the path
 * and constructs an instance, which reads the file line by line and pairs each row's tag cell with
 * its text cells. After LoadLocalizationUnity, loads read from an in-memory buffer instead of
 * disk. scanForLanguages reads each two-letter file up to its first complete row to get its
 * language name.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace CommonTypes
{
    public class SKLocalization
    {
        // XML sample
        //    <Row>
        //     <Cell ss:StyleID="sTag"><Data ss:Type="String">EditDynamicTask</Data></Cell>
        //     <Cell ss:StyleID="sReadOnly"><Data ss:Type="String">Edit dynamic task</Data></Cell>
        //     <Cell ss:StyleID="sReadWrite"><Data ss:Type="String">ÇÍË Ñ¿‹ÍÕÑÇÏØ ÒÇ‹ÌÕØ¿…</Data></Cell>
        //    </Row>

        public static SKLocalization Instance = null;
        /// <summary>
        /// Holds the language last requested. It is cleared when that load fails, so calling
        /// LoadLocalization again with the same name retries instead of returning early.
        /// </summary>
        public static string languageID = "";
        /// <summary>
        /// The constructor's StreamReader closes this buffer when it finishes, so each in-memory
        /// load needs a new buffer from LoadLocalizationUnity.
        /// </summary>
        public static MemoryStream memoryStreamUnity = null;
        
        private static bool isUnityClient = false;

        /// <summary>
        /// Set to true only when the whole read finishes without an exception; a missing file or a
        /// read error leaves it false.
        /// </summary>
        public bool valid;

        /// <summary>
        /// The body runs once: it returns early when the requested language is already current,
        /// otherwise it replaces Instance. Off Unity, appPath "data/" with filename "en" gives
        /// "data/en.xml". A failed load still replaces Instance, so lookups find at most the rows
        /// read before the failure.
        /// </summary>
        public static void LoadLocalization(string appPath, string filename)
        {
            do
            {
                if (Instance != null && filename == languageID)
                {
                    return;
                }

                languageID = filename;
                string fullPath;

                if (isUnityClient)
                {
                    fullPath = filename;
                }
                else
                {
                    fullPath = appPath + filename + ".xml";
                }

                Instance = new SKLocalization(fullPath, false);

                if (!Instance.valid)
                {
                    languageID = "";
                }
            }
            while (false);
        }

        public static void LoadLocalizationUnity(string languageID, byte[] b)
        {
            // Once set, every later load reads from memoryStreamUnity instead of disk; language
            // scans still read their files.
            isUnityClient = true;
            memoryStreamUnity = new MemoryStream(b);
            LoadLocalization("", languageID);
        }

        /// <summary>
        /// Maps each tag to its text; getString also adds missed keys here with their defaults.
        /// </summary>
        Dictionary<string, string> textConv = new Dictionary<string, string>();

        /// <summary>
        /// Holds the text of the row tagged __LanguageName, or stays empty if no such row was read.
        /// </summary>
        public string LangName = "";

        /// <summary>
        /// Parses line by line rather than as XML, so each cell must sit on its own line in exactly
        /// the sample's layout. rowActive marks that a tag cell has been seen and its text cells
        /// are awaited.
        /// </summary>
        public SKLocalization(string filename, bool captureLangName)
        {
            
            StreamReader file = null;
            try {
                if (isUnityClient && !captureLangName)
                {
                    file = new StreamReader(memoryStreamUnity);
                }
                else
                {
                    file = File.OpenText(filename);
                }

                bool rowActive = false;

                string left = "";
                string right = "";

                string line = "";
                while ((line = file.ReadLine()) != null) 
                {
                    string l = line.ToLowerInvariant();

                    if (!rowActive)
                    {
                        if (l.Contains("<cell ss:styleid=\"stag\">"))
                        {
                            rowActive = true;
                            // Cuts a fixed prefix and suffix off the line. A 70-character line
                            // gives sl = 9 and takes the 9 characters starting at index 47; a line
                            // of 61 or fewer characters yields an empty tag.
                            int sl = line.Length - 61;
                            if (sl > 0)
                            {
                                left = line.Substring(47, line.Length - 61);
                            }
                            else
                            {
                                left = "";
                            }
                        }
                    }
                    else
                    {
                        //  <Row>
                        //   <Cell ss:StyleID="sTag"><Data ss:Type="String">commonok</Data></Cell>
                        //   <Cell ss:StyleID="sReadOnly"><Data ss:Type="String">OK</Data></Cell>
                        //   <Cell ss:StyleID="sReadWrite"><Data ss:Type="String">ŒÖ</Data></Cell>
                        //  </Row>

                        if (l.Contains("<cell ss:styleid=\"sreadonly\">"))
                        {
                            // Uses the same fixed-offset cut for the read-only text, which serves
                            // as the fallback when the read-write cell is empty.
                            int sl = line.Length - 66;

                            if (sl > 0)
                            {
                                right = line.Substring(52, line.Length - 66);
                            }
                            else
                            {
                                right = "";
                            }
                            
                        } else if (l.Contains("<cell ss:styleid=\"sreadwrite\">"))
                        {
                            string rw = "";
                            // A non-empty read-write text replaces the read-only one, and this
                            // cell always ends the row, even when no entry is stored.
                            int sl = line.Length - 67;

                            if (sl > 0)
                            {
                                rw = line.Substring(53, line.Length - 67);
                            }

                            if (rw.Length > 0)
                            {
                                right = rw;
                            }

                            rowActive = false;

                            if (left.Length > 0 && right.Length > 0)
                            {
                                if (left == "__LanguageName")
                                {
                                    LangName = right;
                                }
                            
                                // In scan mode, parsing stops at the first row that has both a tag
                                // and text, so LangName is found only when __LanguageName is that
                                // first row.
                                if (captureLangName)
                                {
                                    break;
                                }

                                // Entities are decoded only after LangName is set, so LangName
                                // keeps any &lt; or &gt; exactly as written.
                                if (right.Contains("&lt;"))
                                {
                                    right = right.Replace("&lt;", "<");
                                }
                                if (right.Contains("&gt;"))
                                {
                                    right = right.Replace("&gt;", ">");
                                }

                                // Turns the two-character sequence backslash-n into the platform
                                // line break. A later row with the same tag overwrites the earlier
                                // one.
                                if (right.Contains("\\n"))
                                {
                                    textConv[left] = right.Replace("\\n", Environment.NewLine);
                                }
                                else
                                {
                                    textConv[left] = right;
                                }
                            }
                        }
                    }
                }

                file.Close();

                valid = true;

            } catch (Exception) {
                try {
                    if (file != null) {
                        file.Close();
                    }
                } catch (Exception) {
                    // Nothing
                }
            }
        }

        
        /// <summary>
        /// Returns the stored text, or records and returns the default. The first default sticks,
        /// so getString("k", "A") followed by getString("k", "B") returns "A" both times.
        /// </summary>
        public string getString(string key, string defaultText)
        {
            try {
                if (textConv.ContainsKey(key)) {
                    return textConv[key];
                }

                // Add it to list of default
                textConv[key] = defaultText;

                return defaultText;
            } catch (Exception) {
                // Add it to list of default
                textConv[key] = defaultText;

                return defaultText;
            }
        }

        /// <summary>
        /// Each file named with two characters plus .xml is parsed in scan mode, always from disk,
        /// and kept only if it yields a language name. Any exception ends the scan and returns the
        /// languages gathered so far.
        /// </summary>
        public static List<SKLang> scanForLanguages(string path) {
            List<SKLang> res = new List<SKLang>();

            try {
                DirectoryInfo directory = new DirectoryInfo(path);
                FileInfo[] files = directory.GetFiles("??.xml");

                foreach(FileInfo f in files) {
                    SKLang l = new SKLang();
                    // The id is the two-character file name, so "fr.xml" gives "fr".
                    l.id = f.Name.Substring(0, 2);

                    SKLocalization sl = new SKLocalization(f.FullName, true);
                    if (sl.LangName.Length > 0) {
                        l.name = sl.LangName;
                        res.Add(l);
                    }
                }
            } catch (Exception) {
            }
            return res;
        }
    }
}
