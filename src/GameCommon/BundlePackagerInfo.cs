namespace GameCommon
{
    /// <summary>
    /// One bundle's entry in a bundle list: its md5 and, where the list has it, its size in bytes.
    /// </summary>
    public class BundlePackagerInfo
    {
        public string md5;
        public int size;
    }
}
