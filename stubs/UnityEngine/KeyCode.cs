// Stand-in for UnityEngine's KeyCode: the key names src reads.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        Comma = 44,
        Minus = 45,
        Period = 46,
        Equals = 61,
        A = 97,
        C = 99,
        D = 100,
        E = 101,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        Y = 121,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282,
        F2 = 283,
        F4 = 285,
        F12 = 293,
        LeftShift = 304,
        LeftControl = 306,
        LeftAlt = 308
    }
}
