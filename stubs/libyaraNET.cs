// Stand-in for libyaraNET, the .NET binding of the YARA rule engine, which is not available here.
// Own code written from the callers: rule sources are read and kept but compile to no rules, and a
// scan matches nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace libyaraNET
{
    public enum ScanFlags
    {
        Fast = 1
    }

    public class YaraContext : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class Compiler : IDisposable
    {
        private readonly List<string> m_Sources = new List<string>();

        /// <summary>
        /// Reads the rule file; a missing or unreadable file throws as it would for the engine.
        /// </summary>
        public void AddRuleFile(string path)
        {
            m_Sources.Add(File.ReadAllText(path));
        }

        public void AddRuleString(string rule)
        {
            m_Sources.Add(rule);
        }

        public Rules GetRules()
        {
            return new Rules(m_Sources.Count);
        }

        public void Dispose()
        {
        }
    }

    public class Rules : IDisposable
    {
        private readonly int m_SourceCount;

        internal Rules(int nSourceCount)
        {
            m_SourceCount = nSourceCount;
        }

        public void Dispose()
        {
        }
    }

    public class Rule
    {
        public string Identifier { get; set; }

        public List<string> Tags { get; set; }
    }

    public class ScanResult
    {
        public Rule MatchingRule { get; set; }
    }

    public class Scanner
    {
        /// <summary>
        /// The file must exist; no rule ever matches, so the list is empty.
        /// </summary>
        public List<ScanResult> ScanFile(string path, Rules rules, ScanFlags flags)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("The file to scan does not exist.", path);
            }
            return new List<ScanResult>();
        }
    }
}
