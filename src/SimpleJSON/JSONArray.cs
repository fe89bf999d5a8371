/*
 * JSON array node backed by a list of child nodes, with lenient indexing. An out-of-range read
 * returns a JSONLazyCreator tied to this array, and an out-of-range write appends. String keys are
 * ignored: reading one gives a lazy creator, while writing one or calling Add appends. Text output
 * comes in three forms, compact ToString, prefixed ToString and indented ToJSON. Serialize writes
 * a type byte, then the count, then each child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
    public class JSONArray : JSONNode, IEnumerable
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= this.m_List.Count)
                    return new JSONLazyCreator(this);
                return this.m_List[aIndex];
            }
            set
            {
                // Example: on a 2-item list, setting [5] or [-1] appends the value as item 2
                // rather than padding or throwing.
                if (aIndex < 0 || aIndex >= this.m_List.Count)
                    this.m_List.Add(value);
                else
                    this.m_List[aIndex] = value;
            }
        }

        public override JSONNode this[string aKey]
        {
            get
            {
                return new JSONLazyCreator(this);
            }
            set
            {
                this.m_List.Add(value);
            }
        }

        public override int Count
        {
            get
            {
                return this.m_List.Count;
            }
        }

        public JSONArray()
        {

        }

        public override void Add(string aKey, JSONNode aItem)
        {
            this.m_List.Add(aItem);
        }

        public override JSONNode Remove(int aIndex)
        {
            // An out-of-range index returns null and leaves the list unchanged.
            if (aIndex < 0 || aIndex >= this.m_List.Count)
                return null;
            JSONNode jsonNode = this.m_List[aIndex];
            this.m_List.RemoveAt(aIndex);
            return jsonNode;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            this.m_List.Remove(aNode);
            // The argument is returned even when it was not in the list, so the result does not
            // show whether anything was removed.
            return aNode;
        }

        public override IEnumerable<JSONNode> Children
        {
            get
            {
                foreach (JSONNode n in this.m_List)
                    yield return n;
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (JSONNode jsonNode in this.m_List)
                yield return jsonNode;
        }

        public override string ToString()
        {
            string str1 = "[ ";
            foreach (JSONNode jsonNode in this.m_List)
            {
                // A length above 2 means an item was already written after the opening "[ ", so
                // commas go only between items.
                if (str1.Length > 2)
                    str1 += ", ";
                str1 += jsonNode.ToString();
            }
            return str1 + " ]";
        }

        public override string ToString(string aPrefix)
        {
            string str1 = "[ ";
            foreach (JSONNode jsonNode in this.m_List)
            {
                // The threshold of 3 works the same way, since the first item's newline pushes the
                // length past 3 and commas begin with the second item.
                if (str1.Length > 3)
                    str1 += ", ";
                str1 = str1 + "\n" + aPrefix + "   ";
                str1 += jsonNode.ToString(aPrefix + "   ");
            }
            return str1 + "\n" + aPrefix + "]";
        }

        public override string ToJSON(int prefix)
        {
            // The indent is two spaces per level, one level deeper than prefix, so prefix 0 gives
            // 2 spaces and prefix 1 gives 4; the closing bracket uses the same indent as the
            // items.
            string str1 = new string(' ', (prefix + 1) * 2);
            string str2 = "[ ";
            foreach (JSONNode jsonNode in this.m_List)
            {
                if (str2.Length > 3)
                    str2 += ", ";
                str2 = str2 + "\n" + str1;
                str2 += jsonNode.ToJSON(prefix + 1);
            }
            return str2 + "\n" + str1 + "]";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            // One type byte comes before the 4-byte element count, and then each child writes its
            // own serialized form recursively.
            aWriter.Write((byte)1);
            aWriter.Write(this.m_List.Count);
            for (int index = 0; index < this.m_List.Count; ++index)
                this.m_List[index].Serialize(aWriter);
        }
    }
}
