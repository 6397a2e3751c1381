/* Stand-in for the Windows user32 cursor calls the game makes through DllImport (SetCursorPos, GetCursorPos,
   mouse_event): the cursor is a position kept here; no window gets a synthesized click. */
typedef struct { int x, y; } POINT;
static POINT cursor;

int SetCursorPos(int x, int y) { cursor.x = x; cursor.y = y; return 1; }
int GetCursorPos(POINT *point) { if (!point) return 0; *point = cursor; return 1; }
void mouse_event(int flags, int dx, int dy, int data, int extra) { (void)flags; (void)dx; (void)dy; (void)data; (void)extra; }
