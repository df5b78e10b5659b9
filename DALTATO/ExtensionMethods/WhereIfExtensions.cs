/*
 * Lets optional search criteria chain onto an IQueryable, adding each Where only when its
 * condition holds.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace DALTATO.ExtensionMethods
{
    public static class WhereIfExtensions
    {
        /// <summary>Applies the filter only when the condition holds.</summary>
        public static IQueryable<T> WhereIf<T>(this IQueryable<T> query, bool condition, Expression<Func<T, bool>> predicate)
        {
            // A false condition returns the query unchanged, so the predicate is never applied.
            return condition ? query.Where(predicate) : query;
        }
    }
}
