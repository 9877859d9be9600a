/*
 * Input validator that accepts only the characters '0' to '9'. Each accepted digit is inserted at
 * the caret, and the caret moves forward by one.
 */
using System;
using UnityEngine;


namespace TMPro
{
    [Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                text = text.Insert(pos, ch.ToString());
                pos += 1;
                return ch;
            }

            // Returning char 0 rejects the character, and text and pos are left unchanged.
            return (char)0;
        }
    }
}
