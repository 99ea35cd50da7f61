/*
 * Plain struct of int fields: a name hash, plus a value's start index, decimal index, length and
 * hash.
 */
namespace TMPro {
    public struct XML_TagAttribute {

        public int nameHashCode;

        public int valueStartIndex;

        public int valueDecimalIndex;

        public int valueLength;

        public int valueHashCode;
    }
}
