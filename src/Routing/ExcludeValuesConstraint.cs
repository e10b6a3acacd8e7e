/*
 * Route constraint that fails when the route parameter's value, as a string ignoring case, equals
 * any excluded value. A missing value becomes null and matches only a null entry.
 */
using System.Linq;
using System.Web;
using System.Web.Routing;

namespace CSharp.Library.Routing
{
    public class ExcludeValuesConstraint : IRouteConstraint
    {
        private readonly string[] _excludeValues;
        
        public ExcludeValuesConstraint(params string[] excludeValues)
        {
            _excludeValues = excludeValues;
        }
        
        public bool Match(HttpContextBase httpContext, Route route, string parameterName, RouteValueDictionary values, RouteDirection routeDirection)
        {
            return !_excludeValues.Contains(values[parameterName]?.ToString(), System.StringComparer.InvariantCultureIgnoreCase);
        }
    }
}
