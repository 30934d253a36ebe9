using System;

namespace ObraNor
{
    /// <summary>
    /// The label strings of one language, in the order Configs writes them.
    /// </summary>
    [Serializable]
    public class Lang
    {
        public string[] stringList;
    }
}
