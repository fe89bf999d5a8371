// Stand-in for Unity IAP's MiniJson: a small JSON decoder to Dictionary<string, object>, List<object>, string, double, bool and null.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Purchasing
{
    public static class MiniJson
    {
        /// <summary>
        /// Decodes a JSON text. Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;,
        /// numbers double. Returns null for null input or text that is not valid JSON.
        /// </summary>
        public static object JsonDecode(string json)
        {
            if (json == null)
            {
                return null;
            }
            var parser = new Parser(json);
            try
            {
                object value = parser.ParseValue();
                parser.SkipWhitespace();
                if (!parser.AtEnd)
                {
                    return null;
                }
                return value;
            }
            catch (System.FormatException)
            {
                return null;
            }
        }

        private class Parser
        {
            private readonly string m_Text;
            private int m_Index;

            public Parser(string text)
            {
                m_Text = text;
            }

            public bool AtEnd
            {
                get
                {
                    return m_Index >= m_Text.Length;
                }
            }

            public void SkipWhitespace()
            {
                while (!AtEnd && char.IsWhiteSpace(m_Text[m_Index]))
                {
                    m_Index++;
                }
            }

            private char Peek()
            {
                if (AtEnd)
                {
                    throw new System.FormatException("unexpected end of JSON");
                }
                return m_Text[m_Index];
            }

            private void Expect(char c)
            {
                if (Peek() != c)
                {
                    throw new System.FormatException("expected '" + c + "' at " + m_Index);
                }
                m_Index++;
            }

            public object ParseValue()
            {
                SkipWhitespace();
                char c = Peek();
                switch (c)
                {
                    case '{':
                        return ParseObject();
                    case '[':
                        return ParseArray();
                    case '"':
                        return ParseString();
                    case 't':
                        ParseWord("true");
                        return true;
                    case 'f':
                        ParseWord("false");
                        return false;
                    case 'n':
                        ParseWord("null");
                        return null;
                    default:
                        if (c == '-' || char.IsDigit(c))
                        {
                            return ParseNumber();
                        }
                        throw new System.FormatException("unexpected '" + c + "' at " + m_Index);
                }
            }

            private void ParseWord(string word)
            {
                if (string.CompareOrdinal(m_Text, m_Index, word, 0, word.Length) != 0)
                {
                    throw new System.FormatException("expected " + word + " at " + m_Index);
                }
                m_Index += word.Length;
            }

            private Dictionary<string, object> ParseObject()
            {
                var result = new Dictionary<string, object>();
                Expect('{');
                SkipWhitespace();
                if (Peek() == '}')
                {
                    m_Index++;
                    return result;
                }
                while (true)
                {
                    SkipWhitespace();
                    string key = ParseString();
                    SkipWhitespace();
                    Expect(':');
                    result[key] = ParseValue();
                    SkipWhitespace();
                    if (Peek() == ',')
                    {
                        m_Index++;
                        continue;
                    }
                    Expect('}');
                    return result;
                }
            }

            private List<object> ParseArray()
            {
                var result = new List<object>();
                Expect('[');
                SkipWhitespace();
                if (Peek() == ']')
                {
                    m_Index++;
                    return result;
                }
                while (true)
                {
                    result.Add(ParseValue());
                    SkipWhitespace();
                    if (Peek() == ',')
                    {
                        m_Index++;
                        continue;
                    }
                    Expect(']');
                    return result;
                }
            }

            private string ParseString()
            {
                Expect('"');
                var builder = new StringBuilder();
                while (true)
                {
                    char c = Peek();
                    m_Index++;
                    if (c == '"')
                    {
                        return builder.ToString();
                    }
                    if (c != '\\')
                    {
                        builder.Append(c);
                        continue;
                    }
                    char escape = Peek();
                    m_Index++;
                    switch (escape)
                    {
                        case '"': builder.Append('"'); break;
                        case '\\': builder.Append('\\'); break;
                        case '/': builder.Append('/'); break;
                        case 'b': builder.Append('\b'); break;
                        case 'f': builder.Append('\f'); break;
                        case 'n': builder.Append('\n'); break;
                        case 'r': builder.Append('\r'); break;
                        case 't': builder.Append('\t'); break;
                        case 'u':
                            if (m_Index + 4 > m_Text.Length)
                            {
                                throw new System.FormatException("short \\u escape");
                            }
                            int code;
                            if (!int.TryParse(m_Text.Substring(m_Index, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                            {
                                throw new System.FormatException("bad \\u escape at " + m_Index);
                            }
                            builder.Append((char)code);
                            m_Index += 4;
                            break;
                        default:
                            throw new System.FormatException("bad escape at " + m_Index);
                    }
                }
            }

            private double ParseNumber()
            {
                int start = m_Index;
                while (!AtEnd && "+-0123456789.eE".IndexOf(m_Text[m_Index]) >= 0)
                {
                    m_Index++;
                }
                double value;
                if (!double.TryParse(m_Text.Substring(start, m_Index - start), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    throw new System.FormatException("bad number at " + start);
                }
                return value;
            }
        }
    }
}
