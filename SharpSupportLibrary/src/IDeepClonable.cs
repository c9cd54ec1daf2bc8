/*
 * Declares a plain and a generic contract for returning a deep copy as object.
 */
namespace SharpSupportLibrary
{
    public interface IDeepClonable
    {
        object DeepClone();
    }

    public interface IDeepClonable<T>
    {
        object DeepClone<T>();
    }
}
