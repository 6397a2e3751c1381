// Stand-in for SRDebugger (in-game debug panel): the panel is never shown.
public static class SRDebug
{
    public static SRDebugger.Services.IDebugService Instance { get; } = new SRDebugger.Services.DebugService();
}

namespace SRDebugger.Services
{
    public interface IDebugService
    {
        bool IsDebugPanelVisible { get; }
    }

    class DebugService : IDebugService
    {
        public bool IsDebugPanelVisible => false;
    }
}
