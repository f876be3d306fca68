// Until SharedModuleManager lands in this namespace: SimulateCip.cs imports it. Removed on merging it.
namespace Torrimex.Navsuite.SharedLocalModules
{
}
