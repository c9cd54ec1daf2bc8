/*
 * Creates a new T array with the source's shape and fills it one element at a time, recursing over
 * one dimension per call. Elements that implement IDeepClonable are replaced by their DeepClone
 * result; all others are copied as they are.
 */
using System;
using System.Linq;
using SharpSupportLibrary;

public static class ArrayDeepClone
{
    public static Array DeepClone<T>(this Array array)
    {
        var dimensions = new int[array.Rank];

        for (var i = 0; i < array.Rank; i++)
            dimensions[i] = array.GetUpperBound(i) + 1;

        Array clonedArray = Array.CreateInstance(typeof(T), dimensions);

        DeepClone(clonedArray, array, dimensions, 0, DeepCopy);

        return clonedArray;
    }

    private static object DeepCopy(object o)
    {
        if (!(o is IDeepClonable)) 
            return o;

        return ((IDeepClonable)o).DeepClone();
    }

    private static void DeepClone(Array to, Array from, int[] indexes, int curDemention, Func<object, object> DeepCopy)
    {
        if (curDemention == to.Rank)
        {
            to.SetValue(DeepCopy(from.GetValue(indexes)), indexes);
            return;
        }

        // Each level copies the index vector and fixes its own dimension, so a 2x3 array produces
        // six leaf calls, (0,0) through (1,2).
        for (var i = to.GetLowerBound(curDemention); i <= to.GetUpperBound(curDemention); i++)
        {
            var newIndexes = indexes.ToArray();
            newIndexes[curDemention] = i;

            DeepClone(to, from, newIndexes, curDemention + 1, DeepCopy);
        }
    }
}
