using System;

namespace Core
{
    public class WealthUtils
    {

        /// <summary>
        /// sourceString = "Good day. %d"
        /// difference = 1000
        /// will return => "Good day. $1000"
        /// </summary>
        public static string ReplaceWealthString(string sourceString, float difference)
        {
            // Every "%d" is replaced with the value formatted by float.ToString, so -500.5 prints
            // as "$-500.5".
            return sourceString.Replace("%d", $"${difference}");
        }
      
    }

  
}
