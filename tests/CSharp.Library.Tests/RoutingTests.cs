/*
 * Tests ExcludeValuesConstraint on a real ASP.NET Route by feeding it stub HTTP contexts.
 * Route.GetRouteData builds its virtual path from AppRelativeCurrentExecutionFilePath, with its
 * leading "~/" removed, and PathInfo, so the stubs override just those two members. "~/admin" thus
 * reaches the route as "admin".
 */
using System.Web;
using System.Web.Routing;
using CSharp.Library.Routing;
using Xunit;

namespace CSharp.Library.Tests
{
    public class RoutingTests
    {
        private class Request : HttpRequestBase
        {
            private readonly string path;

            public Request(string path)
            {
                this.path = path;
            }

            public override string AppRelativeCurrentExecutionFilePath
            {
                get { return this.path; }
            }

            public override string PathInfo
            {
                // An empty PathInfo keeps the matched path to the file path alone.
                get { return ""; }
            }
        }

        private class Context : HttpContextBase
        {
            private readonly HttpRequestBase request;

            public Context(string path)
            {
                this.request = new Request(path);
            }

            public override HttpRequestBase Request
            {
                get { return this.request; }
            }
        }

        [Fact]
        public void ExcludedValuesDoNotMatchInAnyCase()
        {
            // The single {page} segment takes any one-segment path; only the constraint can reject
            // one.
            var route = new Route("{page}", null,
                new RouteValueDictionary { { "page", new ExcludeValuesConstraint("admin", "login") } },
                new StopRoutingHandler());

            Assert.Null(route.GetRouteData(new Context("~/admin")));
            // "LogIn" differs in case from the excluded "login" and still fails to match, so the
            // exclusion ignores case.
            Assert.Null(route.GetRouteData(new Context("~/LogIn")));
            // A value that is not excluded matches, and the route data carries it under "page".
            Assert.Equal("home", route.GetRouteData(new Context("~/home")).Values["page"]);
        }
    }
}
