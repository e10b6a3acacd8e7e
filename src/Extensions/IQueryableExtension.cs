/*
 * Entity Framework Include helpers that pass a null source through unchanged.
 */
using System.Data.Entity;
using System.Linq;

namespace CSharp.Library.Extensions
{
    public static class IQueryableExtension
    {
        public static IQueryable<T> IncludePath<T>(this IQueryable<T> source, string path) where T :  class
        {
            if (source == null)
            {
                return source;
            }

            return source.Include(path);
        }

        public static IQueryable<T> IncludePath<T>(this IQueryable<T> source, params string[] paths) where T : class
        {
            if (source == null || paths.Count() < 1)
            {
                return source;
            }

            // Includes the first path and recurses on the rest; for example, ("A", "B") includes
            // A, then recurses with ["B"], then with an empty array, which returns the query.
            return source.Include(paths.First()).IncludePath(paths.Skip(1).ToArray());
        }
    }
}
