/*
 * Stand-in for Windows' user32.dll, built to libuser32.so: GetAsyncKeyState, which src/Keyboard.cs
 * polls. It reads the real key state of the X display that the program runs on (XQueryKeymap), so
 * keys pressed under Xvfb, with xdotool for instance, reach the console.
 */
#include <X11/Xlib.h>
#include <X11/keysym.h>

static Display *Shown;

static int IsDown(const char *Keys, KeySym Sym)
{
	KeyCode Code = XKeysymToKeycode(Shown, Sym);
	return Code && (Keys[Code / 8] & (1 << (Code % 8)));
}

short GetAsyncKeyState(int VirtualKey)
{
	KeySym First, Second;
	char Keys[32];
	switch (VirtualKey) {
	case 0x10: First = XK_Shift_L; Second = XK_Shift_R; break;
	case 0x11: First = XK_Control_L; Second = XK_Control_R; break;
	case 0x20: First = Second = XK_space; break;
	case 0x25: First = Second = XK_Left; break;
	case 0x26: First = Second = XK_Up; break;
	case 0x27: First = Second = XK_Right; break;
	case 0x28: First = Second = XK_Down; break;
	default: return 0;
	}
	if (!Shown && !(Shown = XOpenDisplay(NULL))) return 0;
	XQueryKeymap(Shown, Keys);
	return (IsDown(Keys, First) || IsDown(Keys, Second)) ? (short)0x8000 : 0;
}
