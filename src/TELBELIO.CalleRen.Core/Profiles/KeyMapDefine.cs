/*
 * Gives every remappable input a numeric index and converts between those indexes and short text
 * names. The constants fall into four ranges: gamepad inputs 1–40, keyboard and media keys 50–156,
 * mouse actions 200–206, and 255 for NC. KeyIndexMappings pairs each constant with one name.
 * GetKeyIndex turns a name into its index and falls back to 255. GetKey goes the other way and
 * returns an empty string for unknown indexes. All state is static and built at type
 * initialization.
 */
using System.Collections.Generic;
using System.Linq;

namespace TELBELIO.CalleRen.Core.Profiles
{
    /// <summary>
    /// Has no instance members; everything is reached through the type name.
    /// </summary>
    public class KeyMapDefine
    {
        /// <summary>
        /// Gamepad indexes start at 1, so no input has index 0 and GetKey(0) returns an empty
        /// string.
        /// </summary>
        public const int PROFILE_INDEX_UP = 1;
        public const int PROFILE_INDEX_DOWN = 2;
        /// <summary>
        /// The dictionary lists Left before Down. Both methods look up by key or by value, so that
        /// order has no effect on them.
        /// </summary>
        public const int PROFILE_INDEX_LEFT = 3;
        public const int PROFILE_INDEX_RIGHT = 4;
        /// <summary>
        /// L1, R1, L3 and R3 keep their constant suffixes as dictionary names, so GetKeyIndex("R3")
        /// returns 8.
        /// </summary>
        public const int PROFILE_INDEX_L1 = 5;
        public const int PROFILE_INDEX_R1 = 6;
        public const int PROFILE_INDEX_L3 = 7;
        public const int PROFILE_INDEX_R3 = 8;
        /// <summary>
        /// These four are named CRO, CIR, SQU and TRI in the dictionary too, and take 9 to 12.
        /// </summary>
        public const int PROFILE_INDEX_CRO = 9;
        public const int PROFILE_INDEX_CIR = 10;
        public const int PROFILE_INDEX_SQU = 11;
        public const int PROFILE_INDEX_TRI = 12;
        /// <summary>
        /// Stored in KeyIndexMappings as "Home", not "PS": GetKey(13) returns "Home", and
        /// GetKeyIndex("PS") falls back to 255. The keyboard key "KB_HOME" is a separate entry at
        /// 123.
        /// </summary>
        public const int PROFILE_INDEX_PS = 13;
        /// <summary>
        /// Named "SEL" and "STA" in the dictionary, the same as the constant suffixes.
        /// </summary>
        public const int PROFILE_INDEX_SEL = 14;
        public const int PROFILE_INDEX_STA = 15;
        /// <summary>
        /// Stored as "Camera". Lookups are case-sensitive, so "CAMERA" returns 255.
        /// </summary>
        public const int PROFILE_INDEX_CAMERA = 16;
        /// <summary>
        /// FL1 and FR1 take 17 and 18, and L2 and R2 take 19 and 20, so L2 and R2 do not sit next
        /// to L1 and R1 at 5 and 6. Nothing here depends on pairs being adjacent.
        /// </summary>
        public const int PROFILE_INDEX_FL1 = 17;
        public const int PROFILE_INDEX_FR1 = 18;
        public const int PROFILE_INDEX_L2 = 19;
        public const int PROFILE_INDEX_R2 = 20;
        /// <summary>
        /// Stick directions use 21–28, left stick first, each in the order up, down, left, right.
        /// The dictionary names them "LSUp" through "RSRight", so "LSLeft" is 23 and "RSDown" is
        /// 26.
        /// </summary>
        public const int PROFILE_INDEX_LSTICK_UP = 21;
        public const int PROFILE_INDEX_LSTICK_DOWN = 22;
        public const int PROFILE_INDEX_LSTICK_LEFT = 23;
        public const int PROFILE_INDEX_LSTICK_RIGHT = 24;
        public const int PROFILE_INDEX_RSTICK_UP = 25;
        public const int PROFILE_INDEX_RSTICK_DOWN = 26;
        public const int PROFILE_INDEX_RSTICK_LEFT = 27;
        public const int PROFILE_INDEX_RSTICK_RIGHT = 28;
        /// <summary>
        /// Diagonals fill 29–40 in three groups of four: DPad, then LS, then RS. Each group runs
        /// up-left, up-right, down-left, down-right, so "LSDownLeft" is 33 + 2 = 35.
        /// </summary>
        public const int PROFILE_INDEX_DPAD_UP_LEFT = 29;
        public const int PROFILE_INDEX_DPAD_UP_RIGHT = 30;
        public const int PROFILE_INDEX_DPAD_DOWN_LEFT = 31;
        public const int PROFILE_INDEX_DPAD_DOWN_RIGHT = 32;
        public const int PROFILE_INDEX_LSTICK_UP_LEFT = 33;
        public const int PROFILE_INDEX_LSTICK_UP_RIGHT = 34;
        public const int PROFILE_INDEX_LSTICK_DOWN_LEFT = 35;
        public const int PROFILE_INDEX_LSTICK_DOWN_RIGHT = 36;
        public const int PROFILE_INDEX_RSTICK_UP_LEFT = 37;
        public const int PROFILE_INDEX_RSTICK_UP_RIGHT = 38;
        public const int PROFILE_INDEX_RSTICK_DOWN_LEFT = 39;
        /// <summary>
        /// 40 is the highest gamepad index. No constant uses 41–49, so GetKey returns an empty
        /// string for them.
        /// </summary>
        public const int PROFILE_INDEX_RSTICK_DOWN_RIGHT = 40;

        /// <summary>
        /// Keyboard indexes begin at 50 with ESC. The dictionary gives these keys a "KB_" prefix,
        /// while the media keys further down use "MD_".
        /// </summary>
        public const int PROFILE_KEYBOARD_INDEX_ESC = 50;
        /// <summary>
        /// F1–F12 are consecutive, so Fn is 50 + n: F7 is 57 and F12 is 62.
        /// </summary>
        public const int PROFILE_KEYBOARD_INDEX_F1 = 51;
        public const int PROFILE_KEYBOARD_INDEX_F2 = 52;
        public const int PROFILE_KEYBOARD_INDEX_F3 = 53;
        public const int PROFILE_KEYBOARD_INDEX_F4 = 54;
        public const int PROFILE_KEYBOARD_INDEX_F5 = 55;
        public const int PROFILE_KEYBOARD_INDEX_F6 = 56;
        public const int PROFILE_KEYBOARD_INDEX_F7 = 57;
        public const int PROFILE_KEYBOARD_INDEX_F8 = 58;
        public const int PROFILE_KEYBOARD_INDEX_F9 = 59;
        public const int PROFILE_KEYBOARD_INDEX_F10 = 60;
        public const int PROFILE_KEYBOARD_INDEX_F11 = 61;
        public const int PROFILE_KEYBOARD_INDEX_F12 = 62;
        /// <summary>
        /// The number row runs 63–76 in keyboard order, starting at BACKQUOTE. So 1 is 64 and 0 is
        /// 73, after 9 rather than before 1.
        /// </summary>
        public const int PROFILE_KEYBOARD_INDEX_BACKQUOTE = 63;
        public const int PROFILE_KEYBOARD_INDEX_1 = 64;
        public const int PROFILE_KEYBOARD_INDEX_2 = 65;
        public const int PROFILE_KEYBOARD_INDEX_3 = 66;
        public const int PROFILE_KEYBOARD_INDEX_4 = 67;
        public const int PROFILE_KEYBOARD_INDEX_5 = 68;
        public const int PROFILE_KEYBOARD_INDEX_6 = 69;
        public const int PROFILE_KEYBOARD_INDEX_7 = 70;
        public const int PROFILE_KEYBOARD_INDEX_8 = 71;
        public const int PROFILE_KEYBOARD_INDEX_9 = 72;
        public const int PROFILE_KEYBOARD_INDEX_0 = 73;
        /// <summary>
        /// DEC and ADD follow 0 in the same row. They are separate from NUM_DEC and NUM_ADD at 135
        /// and 136.
        /// </summary>
        public const int PROFILE_KEYBOARD_INDEX_DEC = 74;
        public const int PROFILE_KEYBOARD_INDEX_ADD = 75;
        public const int PROFILE_KEYBOARD_INDEX_BACKSPACE = 76;
        /// <summary>
        /// Letter rows are numbered in keyboard order, not alphabetically. TAB is 77, then Q = 78
        /// through P = 87, then LBRACKETS, RBRACKETS and BACKSLASH up to 90.
        /// </summary>
        public const int PROFILE_KEYBOARD_INDEX_TAB = 77;
        public const int PROFILE_KEYBOARD_INDEX_Q = 78;
        public const int PROFILE_KEYBOARD_INDEX_W = 79;
        public const int PROFILE_KEYBOARD_INDEX_E = 80;
        public const int PROFILE_KEYBOARD_INDEX_R = 81;
        public const int PROFILE_KEYBOARD_INDEX_T = 82;
        public const int PROFILE_KEYBOARD_INDEX_Y = 83;
        public const int PROFILE_KEYBOARD_INDEX_U = 84;
        public const int PROFILE_KEYBOARD_INDEX_I = 85;
        public const int PROFILE_KEYBOARD_INDEX_O = 86;
        public const int PROFILE_KEYBOARD_INDEX_P = 87;
        public const int PROFILE_KEYBOARD_INDEX_LBRACKETS = 88;
        public const int PROFILE_KEYBOARD_INDEX_RBRACKETS = 89;
        public const int PROFILE_KEYBOARD_INDEX_BACKSLASH = 90;
        /// <summary>
        /// CAPSLOCK starts the middle row, so A is 92 rather than a value near Q. The row ends with
        /// ENTER at 103.
        /// </summary>
        public const int PROFILE_KEYBOARD_INDEX_CAPSLOCK = 91;
        public const int PROFILE_KEYBOARD_INDEX_A = 92;
        public const int PROFILE_KEYBOARD_INDEX_S = 93;
        public const int PROFILE_KEYBOARD_INDEX_D = 94;
        public const int PROFILE_KEYBOARD_INDEX_F = 95;
        public const int PROFILE_KEYBOARD_INDEX_G = 96;
        public const int PROFILE_KEYBOARD_INDEX_H = 97;
        public const int PROFILE_KEYBOARD_INDEX_J = 98;
        public const int PROFILE_KEYBOARD_INDEX_K = 99;
        public const int PROFILE_KEYBOARD_INDEX_L = 100;
        public const int PROFILE_KEYBOARD_INDEX_SEMI = 101;
        public const int PROFILE_KEYBOARD_INDEX_QUOTE = 102;
        public const int PROFILE_KEYBOARD_INDEX_ENTER = 103;
        /// <summary>
        /// LSHIFT at 104 opens the bottom row before Z = 105, and RSHIFT closes it at 115 after
        /// SLASH.
        /// </summary>
        public const int PROFILE_KEYBOARD_INDEX_LSHIFT = 104;
        public const int PROFILE_KEYBOARD_INDEX_Z = 105;
        public const int PROFILE_KEYBOARD_INDEX_X = 106;
        public const int PROFILE_KEYBOARD_INDEX_C = 107;
        public const int PROFILE_KEYBOARD_INDEX_V = 108;
        public const int PROFILE_KEYBOARD_INDEX_B = 109;
        public const int PROFILE_KEYBOARD_INDEX_N = 110;
        public const int PROFILE_KEYBOARD_INDEX_M = 111;
        public const int PROFILE_KEYBOARD_INDEX_COMMA = 112;
        public const int PROFILE_KEYBOARD_INDEX_DOT = 113;
        public const int PROFILE_KEYBOARD_INDEX_SLASH = 114;
        public const int PROFILE_KEYBOARD_INDEX_RSHIFT = 115;
        /// <summary>
        /// The bottom modifier row runs 116–121 from LCTRL to RCTRL, with SPACE at 119 between LALT
        /// and RALT.
        /// </summary>
        public const int PROFILE_KEYBOARD_INDEX_LCTRL = 116;
        public const int PROFILE_KEYBOARD_INDEX_WIN = 117;
        public const int PROFILE_KEYBOARD_INDEX_LALT = 118;
        public const int PROFILE_KEYBOARD_INDEX_SPACE = 119;
        public const int PROFILE_KEYBOARD_INDEX_RALT = 120;
        public const int PROFILE_KEYBOARD_INDEX_RCTRL = 121;
        /// <summary>
        /// INSERT, HOME and PGUP, then DELETE, END and PGDN, take 122–127 as two rows of three.
        /// </summary>
        public const int PROFILE_KEYBOARD_INDEX_INSERT = 122;
        public const int PROFILE_KEYBOARD_INDEX_HOME = 123;
        public const int PROFILE_KEYBOARD_INDEX_PGUP = 124;
        public const int PROFILE_KEYBOARD_INDEX_DELETE = 125;
        public const int PROFILE_KEYBOARD_INDEX_END = 126;
        public const int PROFILE_KEYBOARD_INDEX_PGDN = 127;
        /// <summary>
        /// Keyboard arrows at 128–131 are separate from the gamepad directions 1–4: "KB_UP" gives
        /// 128 while "Up" gives 1. Both sets run up, down, left, right.
        /// </summary>
        public const int PROFILE_KEYBOARD_INDEX_UP = 128;
        public const int PROFILE_KEYBOARD_INDEX_DOWN = 129;
        public const int PROFILE_KEYBOARD_INDEX_LEFT = 130;
        public const int PROFILE_KEYBOARD_INDEX_RIGHT = 131;
        /// <summary>
        /// The keypad runs 132–148, with NUM_LOCK and the operators first and the digits after
        /// them. NUM_n is 139 + n, so NUM_4 is 143.
        /// </summary>
        public const int PROFILE_KEYBOARD_INDEX_NUM_LOCK = 132;
        public const int PROFILE_KEYBOARD_INDEX_NUM_DIV = 133;
        public const int PROFILE_KEYBOARD_INDEX_NUM_MUL = 134;
        public const int PROFILE_KEYBOARD_INDEX_NUM_DEC = 135;
        public const int PROFILE_KEYBOARD_INDEX_NUM_ADD = 136;
        public const int PROFILE_KEYBOARD_INDEX_NUM_DOT = 137;
        public const int PROFILE_KEYBOARD_INDEX_NUM_ENTER = 138;
        public const int PROFILE_KEYBOARD_INDEX_NUM_0 = 139;
        public const int PROFILE_KEYBOARD_INDEX_NUM_1 = 140;
        public const int PROFILE_KEYBOARD_INDEX_NUM_2 = 141;
        public const int PROFILE_KEYBOARD_INDEX_NUM_3 = 142;
        public const int PROFILE_KEYBOARD_INDEX_NUM_4 = 143;
        public const int PROFILE_KEYBOARD_INDEX_NUM_5 = 144;
        public const int PROFILE_KEYBOARD_INDEX_NUM_6 = 145;
        public const int PROFILE_KEYBOARD_INDEX_NUM_7 = 146;
        public const int PROFILE_KEYBOARD_INDEX_NUM_8 = 147;
        public const int PROFILE_KEYBOARD_INDEX_NUM_9 = 148;
        /// <summary>
        /// Media keys use 149–155 and carry the "MD_" prefix in the dictionary; "MD_VOL_MUTE" is
        /// 155.
        /// </summary>
        public const int PROFILE_KEYBOARD_MEDIA_INDEX_PLAY = 149;
        public const int PROFILE_KEYBOARD_MEDIA_INDEX_STOP = 150;
        public const int PROFILE_KEYBOARD_MEDIA_INDEX_NEXT = 151;
        public const int PROFILE_KEYBOARD_MEDIA_INDEX_PREV = 152;
        public const int PROFILE_KEYBOARD_MEDIA_INDEX_VOL_UP = 153;
        public const int PROFILE_KEYBOARD_MEDIA_INDEX_VOL_DOWN = 154;
        public const int PROFILE_KEYBOARD_MEDIA_INDEX_VOL_MUTE = 155;

        /// <summary>
        /// F23 sits at 156, after the media keys rather than next to F12 at 62, so the Fn = 50 + n
        /// rule does not hold for it. Its dictionary entry is listed right after "KB_F12".
        /// </summary>
        public const int PROFILE_KEYBOARD_INDEX_F23 = 156;

        /// <summary>
        /// Mouse actions take 200–206 under the "MS_" prefix. No constant uses 157–199.
        /// </summary>
        public const int PROFILE_MOUSE_INDEX_LEFT_CLICK = 200;
        public const int PROFILE_MOUSE_INDEX_MID_CLICK = 201;
        public const int PROFILE_MOUSE_INDEX_RIGHT_CLICK = 202;
        public const int PROFILE_MOUSE_INDEX_BUTTON4 = 203;
        public const int PROFILE_MOUSE_INDEX_BUTTON5 = 204;
        public const int PROFILE_MOUSE_INDEX_WHEEL_UP = 205;
        public const int PROFILE_MOUSE_INDEX_WHEEL_DOWN = 206;

        /// <summary>
        /// NC is the largest index, 255, so every index here fits in one byte. No constant uses
        /// 207–254, and GetKeyIndex returns NC for any name it does not know.
        /// </summary>
        public const int PROFILE_INDEX_NC = 255;

        /// <summary>
        /// Scans the map for an entry with this value and returns its name, or an empty string if
        /// none has it. GetKey(95) returns "KB_F", and GetKey(45) returns "". The values are
        /// distinct, so the match found is the only one.
        /// </summary>
        public static string GetKey(int keyData)
        {
            // The Any test comes first because First throws InvalidOperationException when nothing
            // matches. A found value therefore costs two scans of the map.
            if (!KeyIndexMappings.Any(x => x.Value == keyData)) return "";

            return KeyIndexMappings.First(x => x.Value == keyData).Key;
        }
        /// <summary>
        /// A plain dictionary lookup, so names must match exactly, case included. Unknown names
        /// give NC, so GetKey(GetKeyIndex(name)) returns the name for known names and "NC" for the
        /// rest. A null name throws ArgumentNullException.
        /// </summary>
        public static int GetKeyIndex(string key)
        {
            if (!KeyIndexMappings.ContainsKey(key))
            {
                return PROFILE_INDEX_NC;
            }

            return KeyIndexMappings[key];
        }

        /// <summary>
        /// Each name may appear only once; a duplicate would make the initializer throw
        /// ArgumentException and the type fail to initialize. The values are also all distinct,
        /// which lets GetKey return a single name per index.
        /// </summary>
        public static readonly Dictionary<string, int> KeyIndexMappings = new()
        {
            { "Up", PROFILE_INDEX_UP },
            { "Left", PROFILE_INDEX_LEFT },
            { "Down", PROFILE_INDEX_DOWN },
            { "Right", PROFILE_INDEX_RIGHT },
            { "L1", PROFILE_INDEX_L1 },
            { "R1", PROFILE_INDEX_R1 },
            { "L3", PROFILE_INDEX_L3 },
            { "R3", PROFILE_INDEX_R3 },
            { "CRO", PROFILE_INDEX_CRO },
            { "CIR", PROFILE_INDEX_CIR },
            { "SQU", PROFILE_INDEX_SQU },
            { "TRI", PROFILE_INDEX_TRI },
            { "Home", PROFILE_INDEX_PS },
            { "SEL", PROFILE_INDEX_SEL },
            { "STA", PROFILE_INDEX_STA },
            { "Camera", PROFILE_INDEX_CAMERA },
            { "FL1", PROFILE_INDEX_FL1 },
            { "FR1", PROFILE_INDEX_FR1 },
            { "L2", PROFILE_INDEX_L2 },
            { "R2", PROFILE_INDEX_R2 },
            { "LSDown", PROFILE_INDEX_LSTICK_DOWN },
            { "LSUp", PROFILE_INDEX_LSTICK_UP },
            { "LSLeft", PROFILE_INDEX_LSTICK_LEFT },
            { "LSRight", PROFILE_INDEX_LSTICK_RIGHT },
            { "RSDown", PROFILE_INDEX_RSTICK_DOWN },
            { "RSUp", PROFILE_INDEX_RSTICK_UP },
            { "RSLeft", PROFILE_INDEX_RSTICK_LEFT },
            { "RSRight", PROFILE_INDEX_RSTICK_RIGHT },
            { "DPadUpLeft", PROFILE_INDEX_DPAD_UP_LEFT },
            { "DPadUpRight", PROFILE_INDEX_DPAD_UP_RIGHT },
            { "DPadDownLeft", PROFILE_INDEX_DPAD_DOWN_LEFT },
            { "DPadDownRight", PROFILE_INDEX_DPAD_DOWN_RIGHT },
            { "LSUpLeft", PROFILE_INDEX_LSTICK_UP_LEFT },
            { "LSUpRight", PROFILE_INDEX_LSTICK_UP_RIGHT },
            { "LSDownLeft", PROFILE_INDEX_LSTICK_DOWN_LEFT },
            { "LSDownRight", PROFILE_INDEX_LSTICK_DOWN_RIGHT },
            { "RSUpLeft", PROFILE_INDEX_RSTICK_UP_LEFT },
            { "RSUpRight", PROFILE_INDEX_RSTICK_UP_RIGHT },
            { "RSDownLeft", PROFILE_INDEX_RSTICK_DOWN_LEFT },
            { "RSDownRight", PROFILE_INDEX_RSTICK_DOWN_RIGHT },
            { "NC", PROFILE_INDEX_NC },
            { "KB_ESC", PROFILE_KEYBOARD_INDEX_ESC },
            { "KB_F1", PROFILE_KEYBOARD_INDEX_F1 },
            { "KB_F2", PROFILE_KEYBOARD_INDEX_F2 },
            { "KB_F3", PROFILE_KEYBOARD_INDEX_F3 },
            { "KB_F4", PROFILE_KEYBOARD_INDEX_F4 },
            { "KB_F5", PROFILE_KEYBOARD_INDEX_F5 },
            { "KB_F6", PROFILE_KEYBOARD_INDEX_F6 },
            { "KB_F7", PROFILE_KEYBOARD_INDEX_F7 },
            { "KB_F8", PROFILE_KEYBOARD_INDEX_F8 },
            { "KB_F9", PROFILE_KEYBOARD_INDEX_F9 },
            { "KB_F10", PROFILE_KEYBOARD_INDEX_F10 },
            { "KB_F11", PROFILE_KEYBOARD_INDEX_F11 },
            { "KB_F12", PROFILE_KEYBOARD_INDEX_F12 },
            { "KB_F23", PROFILE_KEYBOARD_INDEX_F23 },
            { "KB_BACKQUOTE", PROFILE_KEYBOARD_INDEX_BACKQUOTE },
            { "KB_1", PROFILE_KEYBOARD_INDEX_1 },
            { "KB_2", PROFILE_KEYBOARD_INDEX_2 },
            { "KB_3", PROFILE_KEYBOARD_INDEX_3 },
            { "KB_4", PROFILE_KEYBOARD_INDEX_4 },
            { "KB_5", PROFILE_KEYBOARD_INDEX_5 },
            { "KB_6", PROFILE_KEYBOARD_INDEX_6 },
            { "KB_7", PROFILE_KEYBOARD_INDEX_7 },
            { "KB_8", PROFILE_KEYBOARD_INDEX_8 },
            { "KB_9", PROFILE_KEYBOARD_INDEX_9 },
            { "KB_0", PROFILE_KEYBOARD_INDEX_0 },
            { "KB_DEC", PROFILE_KEYBOARD_INDEX_DEC },
            { "KB_ADD", PROFILE_KEYBOARD_INDEX_ADD },
            { "KB_BACKSPACE", PROFILE_KEYBOARD_INDEX_BACKSPACE },
            { "KB_TAB", PROFILE_KEYBOARD_INDEX_TAB },
            { "KB_Q", PROFILE_KEYBOARD_INDEX_Q },
            { "KB_W", PROFILE_KEYBOARD_INDEX_W },
            { "KB_E", PROFILE_KEYBOARD_INDEX_E },
            { "KB_R", PROFILE_KEYBOARD_INDEX_R },
            { "KB_T", PROFILE_KEYBOARD_INDEX_T },
            { "KB_Y", PROFILE_KEYBOARD_INDEX_Y },
            { "KB_U", PROFILE_KEYBOARD_INDEX_U },
            { "KB_I", PROFILE_KEYBOARD_INDEX_I },
            { "KB_O", PROFILE_KEYBOARD_INDEX_O },
            { "KB_P", PROFILE_KEYBOARD_INDEX_P },
            { "KB_LBRACKETS", PROFILE_KEYBOARD_INDEX_LBRACKETS },
            { "KB_RBRACKETS", PROFILE_KEYBOARD_INDEX_RBRACKETS },
            { "KB_BACKSLASH", PROFILE_KEYBOARD_INDEX_BACKSLASH },
            { "KB_CAPSLOCK", PROFILE_KEYBOARD_INDEX_CAPSLOCK },
            { "KB_A", PROFILE_KEYBOARD_INDEX_A },
            { "KB_S", PROFILE_KEYBOARD_INDEX_S },
            { "KB_D", PROFILE_KEYBOARD_INDEX_D },
            { "KB_F", PROFILE_KEYBOARD_INDEX_F },
            { "KB_G", PROFILE_KEYBOARD_INDEX_G },
            { "KB_H", PROFILE_KEYBOARD_INDEX_H },
            { "KB_J", PROFILE_KEYBOARD_INDEX_J },
            { "KB_K", PROFILE_KEYBOARD_INDEX_K },
            { "KB_L", PROFILE_KEYBOARD_INDEX_L },
            { "KB_SEMI", PROFILE_KEYBOARD_INDEX_SEMI },
            { "KB_QUOTE", PROFILE_KEYBOARD_INDEX_QUOTE },
            { "KB_ENTER", PROFILE_KEYBOARD_INDEX_ENTER },
            { "KB_LSHIFT", PROFILE_KEYBOARD_INDEX_LSHIFT },
            { "KB_Z", PROFILE_KEYBOARD_INDEX_Z },
            { "KB_X", PROFILE_KEYBOARD_INDEX_X },
            { "KB_C", PROFILE_KEYBOARD_INDEX_C },
            { "KB_V", PROFILE_KEYBOARD_INDEX_V },
            { "KB_B", PROFILE_KEYBOARD_INDEX_B },
            { "KB_N", PROFILE_KEYBOARD_INDEX_N },
            { "KB_M", PROFILE_KEYBOARD_INDEX_M },
            { "KB_COMMA", PROFILE_KEYBOARD_INDEX_COMMA },
            { "KB_DOT", PROFILE_KEYBOARD_INDEX_DOT },
            { "KB_SLASH", PROFILE_KEYBOARD_INDEX_SLASH },
            { "KB_RSHIFT", PROFILE_KEYBOARD_INDEX_RSHIFT },
            { "KB_LCTRL", PROFILE_KEYBOARD_INDEX_LCTRL },
            { "KB_WIN", PROFILE_KEYBOARD_INDEX_WIN },
            { "KB_LALT", PROFILE_KEYBOARD_INDEX_LALT },
            { "KB_SPACE", PROFILE_KEYBOARD_INDEX_SPACE },
            { "KB_RALT", PROFILE_KEYBOARD_INDEX_RALT },
            { "KB_RCTRL", PROFILE_KEYBOARD_INDEX_RCTRL },
            { "KB_INSERT", PROFILE_KEYBOARD_INDEX_INSERT },
            { "KB_HOME", PROFILE_KEYBOARD_INDEX_HOME },
            { "KB_PGUP", PROFILE_KEYBOARD_INDEX_PGUP },
            { "KB_DELETE", PROFILE_KEYBOARD_INDEX_DELETE },
            { "KB_END", PROFILE_KEYBOARD_INDEX_END },
            { "KB_PGDN", PROFILE_KEYBOARD_INDEX_PGDN },
            { "KB_UP", PROFILE_KEYBOARD_INDEX_UP },
            { "KB_DOWN", PROFILE_KEYBOARD_INDEX_DOWN },
            { "KB_LEFT", PROFILE_KEYBOARD_INDEX_LEFT },
            { "KB_RIGHT", PROFILE_KEYBOARD_INDEX_RIGHT },
            { "KB_NUM_LOCK", PROFILE_KEYBOARD_INDEX_NUM_LOCK },
            { "KB_NUM_DIV", PROFILE_KEYBOARD_INDEX_NUM_DIV },
            { "KB_NUM_MUL", PROFILE_KEYBOARD_INDEX_NUM_MUL },
            { "KB_NUM_DEC", PROFILE_KEYBOARD_INDEX_NUM_DEC },
            { "KB_NUM_ADD", PROFILE_KEYBOARD_INDEX_NUM_ADD },
            { "KB_NUM_DOT", PROFILE_KEYBOARD_INDEX_NUM_DOT },
            { "KB_NUM_ENTER", PROFILE_KEYBOARD_INDEX_NUM_ENTER },
            { "KB_NUM_0", PROFILE_KEYBOARD_INDEX_NUM_0 },
            { "KB_NUM_1", PROFILE_KEYBOARD_INDEX_NUM_1 },
            { "KB_NUM_2", PROFILE_KEYBOARD_INDEX_NUM_2 },
            { "KB_NUM_3", PROFILE_KEYBOARD_INDEX_NUM_3 },
            { "KB_NUM_4", PROFILE_KEYBOARD_INDEX_NUM_4 },
            { "KB_NUM_5", PROFILE_KEYBOARD_INDEX_NUM_5 },
            { "KB_NUM_6", PROFILE_KEYBOARD_INDEX_NUM_6 },
            { "KB_NUM_7", PROFILE_KEYBOARD_INDEX_NUM_7 },
            { "KB_NUM_8", PROFILE_KEYBOARD_INDEX_NUM_8 },
            { "KB_NUM_9", PROFILE_KEYBOARD_INDEX_NUM_9 },
            { "MD_PLAY", PROFILE_KEYBOARD_MEDIA_INDEX_PLAY },
            { "MD_STOP", PROFILE_KEYBOARD_MEDIA_INDEX_STOP },
            { "MD_NEXT", PROFILE_KEYBOARD_MEDIA_INDEX_NEXT },
            { "MD_PREV", PROFILE_KEYBOARD_MEDIA_INDEX_PREV },
            { "MD_VOL_UP", PROFILE_KEYBOARD_MEDIA_INDEX_VOL_UP },
            { "MD_VOL_DOWN", PROFILE_KEYBOARD_MEDIA_INDEX_VOL_DOWN },
            { "MD_VOL_MUTE", PROFILE_KEYBOARD_MEDIA_INDEX_VOL_MUTE },
            { "MS_LEFT_CLICK", PROFILE_MOUSE_INDEX_LEFT_CLICK },
            { "MS_MID_CLICK", PROFILE_MOUSE_INDEX_MID_CLICK },
            { "MS_RIGHT_CLICK", PROFILE_MOUSE_INDEX_RIGHT_CLICK },
            { "MS_BUTTON4", PROFILE_MOUSE_INDEX_BUTTON4 },
            { "MS_BUTTON5", PROFILE_MOUSE_INDEX_BUTTON5 },
            { "MS_WHEEL_UP", PROFILE_MOUSE_INDEX_WHEEL_UP },
            { "MS_WHEEL_DOWN", PROFILE_MOUSE_INDEX_WHEEL_DOWN },
        };
    }
}
