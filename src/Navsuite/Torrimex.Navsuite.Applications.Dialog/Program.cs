namespace Torrimex.Navsuite.Applications.Dialog
{
    static class Program
    {
        static void Main() { }
    }
}
