/*
 * Provides three case-insensitive string equality comparers that differ in how much whitespace
 * they ignore. Each returns true for the same reference and false when only one side is null. Each
 * hashes the string after the same normalization its Equals applies, so strings it treats as equal
 * land in the same hash bucket.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Bratera.Foundations.DotNetExtensions;


namespace NoteDeFraisPortable.Model
{
    public class OrdinalIgnoreCaseAndSpacesAndHyphenDifferencesStringComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x is null || y is null)
            {
                return false;
            }
       
            // After StringHelpers.NormalizeHyphens, only leading and trailing whitespace is
            // trimmed. So " Ab " matches "ab", but "a b" does not match "ab".
            x = NormalizeHyphensAndTrimSpaces(x);
            y = NormalizeHyphensAndTrimSpaces(y);
            
            return string.Equals(x, y, StringComparison.OrdinalIgnoreCase);
        }
        public int GetHashCode(string obj)
        {
            obj = NormalizeHyphensAndTrimSpaces(obj);
            
            return StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
        }

     
        private string NormalizeHyphensAndTrimSpaces(string str)
        {
            return StringHelpers.NormalizeHyphens(str).Trim();
        }
    }
    
    
    public class IgnoreCaseAndSpacesStringComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x is null || y is null) return false;
            // Only the ends are trimmed, so " Abc " equals "abc", while "a bc" and "abc" differ.
            return string.Equals(x.Trim(), y.Trim(), StringComparison.OrdinalIgnoreCase);
        }
        public int GetHashCode(string obj)
        {
            return obj.Trim().ToLowerInvariant().GetHashCode();
        }
    }
    
    public class IgnoreCaseAndAllSpacesStringComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x is null || y is null)
            {
                return false;
            }
            // The \s pattern removes every whitespace character anywhere in the string, so "A b c"
            // equals "abc".
            var xRemoveSpaces = Regex.Replace(x, "\\s", string.Empty);
            var yRemoveSpaces = Regex.Replace(y, "\\s", string.Empty);
            return string.Equals(xRemoveSpaces, yRemoveSpaces, StringComparison.OrdinalIgnoreCase);
        }
        public int GetHashCode(string obj)
        {
            return Regex.Replace(obj, "\\s", string.Empty).ToLowerInvariant().GetHashCode();
        }
    }
}
