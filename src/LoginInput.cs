/*
 * Limits typed characters to ASCII letters, digits, underscore, dot and hyphen; returning '\0'
 * tells UIInput to drop the character.
 */
using UnityEngine;

public class LoginInput : UIInput
{
    private void Start()
    {
        onValidate += ValidateIt;
    }

    private char ValidateIt(string text, int charIndex, char addedChar)
    {
        if ((addedChar >= 'A') && (addedChar <= 'Z')) return addedChar;
        if ((addedChar >= 'a') && (addedChar <= 'z')) return addedChar;
        if ((addedChar >= '0') && (addedChar <= '9')) return addedChar;
        if (addedChar == '_') return addedChar;
        if (addedChar == '.') return addedChar;
        if (addedChar == '-') return addedChar;
        return '\0';
    }
}
