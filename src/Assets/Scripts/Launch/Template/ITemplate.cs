/*
 * Row contract for template tables: GetKey gives the lookup key, and Init runs per-row setup.
 */
namespace Assets.Scripts.Launch.Template
{
    public interface ITemplate<T>
    {
        T GetKey();
        void Init();
    }
}
