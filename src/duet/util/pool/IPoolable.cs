namespace duet.util.pool
{
    /// <summary>
    /// An object that returns itself to its pool.
    /// </summary>
    public interface IPoolable
    {
        void Free();
    }
}
