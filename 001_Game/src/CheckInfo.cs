namespace Game
{
    /// <summary>
    /// Handed to each table's Check right after its Read. Checking that resources exist is the
    /// editor's job; at run time there is nothing to look them up in, so every effect passes.
    /// </summary>
    public class CheckInfo
    {
        public void CheckEffect(string name, int id, string path)
        {
        }
    }
}
