namespace PelveNex.Utils
{
    using System;

    public static class MyString
    {
        //-----------------------------------------------------------------
        /// <summary>
        /// Puts the text between apostrophes and doubles every apostrophe inside it, so that the
        /// quoted text reads back as one value.
        /// </summary>
        public static string QuotedStr(string tekst)
        {
            return "'" + tekst.Replace("'", "''") + "'";
        }
    }
}
