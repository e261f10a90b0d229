// Stand-in for Boo's runtime list (Boo.Lang, not served by NuGet): the framework's list does all
// that Song and LevelPage ask of it.
namespace Boo.Lang {
    public class List<T> : System.Collections.Generic.List<T> { }
}
