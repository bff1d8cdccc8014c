// Stand-in for KGFUtils.Settings: only the namespace that two files import; nothing in it is used.
namespace KGFUtils.Settings { internal static class Namespace { } }
