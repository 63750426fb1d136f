/*
 * Pulls key/value pairs one at a time out of flat single-quoted text such as 'a':'1','b':'2'. Each
 * Read consumes the front of a private buffer and returns null once no "':'" separator is left.
 */
using UnityEngine;

namespace GameCommon
{
    public class JsonReader
    {
        public JsonReader(string json)
        {
            Json = json;
            // Json keeps the untouched input, and buffer is the cursor that Read shortens;
            // assigning Json later does not reset buffer.
            buffer = Json;
        }

        private string json;
        private string buffer;
        public string Json
        {
            get { return json; }
            set { json = value; }
        }

        public KeyValue Read()
        {
            string key;
            string value;

            int keyEnd = buffer.IndexOf("':'");
            int keyStart = buffer.IndexOf("'") + 1;
            if (keyEnd == -1)
            {
                return null;
            }
            // For "'a':'1','b':'2'", keyStart is 1 and keyEnd is 2, so the key is "a" and the
            // buffer becomes "':'1','b':'2'".
            key = buffer.Substring(keyStart, keyEnd - keyStart);
            buffer = buffer.Substring(keyEnd);

            int valueEnd = buffer.IndexOf(',');
            if (valueEnd != -1)
            {
                // Continuing the example, valueEnd is 5 and Substring(3, 1) gives "1". The buffer
                // keeps its leading comma, ",'b':'2'", and the next key is found past it.
                value = buffer.Substring(3, valueEnd - 4);
                buffer = buffer.Substring(valueEnd);
            }
            else
            {
                value = buffer.Substring(3, buffer.Length - 4);
                buffer = string.Empty;
            }

            return new KeyValue(key, value);
        }

        public class KeyValue
        {
            public string key;
            public string value;

            public KeyValue(string key, string value)
            {
                this.key = key;
                this.value = value;
            }
        }
    }
}
