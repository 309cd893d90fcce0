namespace RMS.Trades
{
    /// <summary>
    /// A client and its peak VaR margin, as the peak margin queries group them.
    /// </summary>
    public class bh<K, V>
    {
        public bh(K key, V varm)
        {
            this.key = key;
            this.varm = varm;
        }
        public K key { get; set; }
        public V varm { get; set; }
    }
}
