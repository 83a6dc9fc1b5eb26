// Stand-in for libyaraNET, the .NET binding of the YARA rule engine: the members the callers use, handing
// on by P/Invoke to libyara (Debian's libyara9, YARA 4.2; Stubs.dll.config maps "libyara" to libyara.so.9),
// which compiles the rules and scans the files. A rule that does not compile throws, as the binding does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace libyaraNET
{
    public enum ScanFlags
    {
        Fast = 1
    }

    internal static class Native
    {
        private const string LIB = "libyara";

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void CompilerCallback(int nErrorLevel, IntPtr pFileName, int nLine, IntPtr pRule, IntPtr pMessage, IntPtr pUserData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int ScanCallback(IntPtr pContext, int nMessage, IntPtr pMessageData, IntPtr pUserData);

        [DllImport(LIB)] public static extern int yr_initialize();
        [DllImport(LIB)] public static extern int yr_finalize();
        [DllImport(LIB)] public static extern int yr_compiler_create(out IntPtr pCompiler);
        [DllImport(LIB)] public static extern void yr_compiler_destroy(IntPtr pCompiler);
        [DllImport(LIB)] public static extern void yr_compiler_set_callback(IntPtr pCompiler, CompilerCallback fnCallback, IntPtr pUserData);
        [DllImport(LIB)] public static extern int yr_compiler_add_string(IntPtr pCompiler, byte[] arRules, string sNamespace);
        [DllImport(LIB)] public static extern int yr_compiler_get_rules(IntPtr pCompiler, out IntPtr pRules);
        [DllImport(LIB)] public static extern int yr_rules_scan_file(IntPtr pRules, byte[] arFileName, int nFlags, ScanCallback fnCallback, IntPtr pUserData, int nTimeout);
        [DllImport(LIB)] public static extern int yr_rules_destroy(IntPtr pRules);

        public static byte[] Utf8z(string s)
        {
            return System.Text.Encoding.UTF8.GetBytes(s + "\0");
        }

        public static void Check(int nError, string sWhat)
        {
            if (nError != 0)
            {
                throw new InvalidOperationException(sWhat + " failed: YARA error " + nError);
            }
        }
    }

    public class YaraContext : IDisposable
    {
        public YaraContext()
        {
            Native.Check(Native.yr_initialize(), "yr_initialize");
        }

        public void Dispose()
        {
            Native.yr_finalize();
        }
    }

    public class Compiler : IDisposable
    {
        private IntPtr m_Handle;
        private readonly List<string> m_Errors = new List<string>();
        private readonly Native.CompilerCallback m_Callback;

        public Compiler()
        {
            Native.Check(Native.yr_compiler_create(out m_Handle), "yr_compiler_create");
            // Kept in a field: libyara calls it for every error and warning while rules compile.
            m_Callback = (nLevel, pFile, nLine, pRule, pMessage, pUser) => { if (nLevel == 0) m_Errors.Add("line " + nLine + ": " + Marshal.PtrToStringAnsi(pMessage)); };
            Native.yr_compiler_set_callback(m_Handle, m_Callback, IntPtr.Zero);
        }

        /// <summary>
        /// Reads the rule file; a missing or unreadable file throws as it would for the engine.
        /// </summary>
        public void AddRuleFile(string path)
        {
            AddRuleString(File.ReadAllText(path));
        }

        public void AddRuleString(string rule)
        {
            if (Native.yr_compiler_add_string(m_Handle, Native.Utf8z(rule), null) > 0)
            {
                throw new InvalidOperationException("The rules do not compile: " + string.Join("; ", m_Errors));
            }
        }

        public Rules GetRules()
        {
            IntPtr pRules;
            Native.Check(Native.yr_compiler_get_rules(m_Handle, out pRules), "yr_compiler_get_rules");
            return new Rules(pRules);
        }

        public void Dispose()
        {
            if (m_Handle != IntPtr.Zero)
            {
                Native.yr_compiler_destroy(m_Handle);
                m_Handle = IntPtr.Zero;
            }
        }
    }

    public class Rules : IDisposable
    {
        internal IntPtr m_Handle;

        internal Rules(IntPtr pRules)
        {
            m_Handle = pRules;
        }

        public void Dispose()
        {
            if (m_Handle != IntPtr.Zero)
            {
                Native.yr_rules_destroy(m_Handle);
                m_Handle = IntPtr.Zero;
            }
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
        /// One result for each rule that matches the file; a file that can't be read throws.
        /// </summary>
        public List<ScanResult> ScanFile(string path, Rules rules, ScanFlags flags)
        {
            List<ScanResult> lstResults = new List<ScanResult>();
            // YR_RULE: two int32 fields, then the identifier and the tags (each name ends in a NUL,
            // an empty name ends the list), each pointer in an 8-byte slot.
            Native.ScanCallback fnCallback = (pContext, nMessage, pRule, pUser) =>
            {
                if (nMessage == 1)
                {
                    Rule oRule = new Rule { Identifier = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(pRule, 8)), Tags = new List<string>() };
                    for (IntPtr pTag = Marshal.ReadIntPtr(pRule, 16); pTag != IntPtr.Zero && Marshal.ReadByte(pTag) != 0; pTag += oRule.Tags[oRule.Tags.Count - 1].Length + 1)
                    {
                        oRule.Tags.Add(Marshal.PtrToStringAnsi(pTag));
                    }
                    lstResults.Add(new ScanResult { MatchingRule = oRule });
                }
                return 0;
            };
            Native.Check(Native.yr_rules_scan_file(rules.m_Handle, Native.Utf8z(path), (int)flags, fnCallback, IntPtr.Zero, 0), "yr_rules_scan_file");
            return lstResults;
        }
    }
}
