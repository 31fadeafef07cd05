/* Stand-in for the one Windows call the add-in makes in user32.dll: GetKeyState, which Selector
   reads Ctrl from. It is built as libuser32.so beside the assembly, where Mono finds it, and it
   answers from the key state that a test sets with SetKeyState. */

static short key_states[256];

short GetKeyState(int key_code)
{
    return key_code >= 0 && key_code < 256 ? key_states[key_code] : 0;
}

void SetKeyState(int key_code, short state)
{
    if (key_code >= 0 && key_code < 256)
        key_states[key_code] = state;
}
