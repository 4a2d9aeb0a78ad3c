namespace Bratavo.Solvebex.Definitto
{
    /// <summary>
    /// Validation rules for define names.
    /// </summary>
    public static class Validator
    {
        /// <summary>
        /// Checks whether a string is a valid scripting define symbol: a letter or an underscore
        /// followed by letters, digits or underscores.
        /// </summary>
        /// <param name="name">A string to be checked.</param>
        /// <returns>true if the name is a valid one, otherwise false.</returns>
        public static bool IsDefineNameValid(string name)
        {
            if (string.IsNullOrEmpty(name) || !(char.IsLetter(name[0]) || name[0] == '_'))
                return false;
            foreach (var c in name)
                if (!(char.IsLetterOrDigit(c) || c == '_'))
                    return false;
            return true;
        }
    }
}
