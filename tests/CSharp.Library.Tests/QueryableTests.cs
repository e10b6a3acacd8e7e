/*
 * Tests the IncludePath extension on Entity Framework queries without touching a database.
 * CreateContext compiles a model by hand for a named provider and turns off the database
 * initializer. The tests then compare only the SQL text that ToString gives for plain and included
 * queries. Table names such as [Customers] and [Lines] come from EF's pluralizing convention.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Linq;
using CSharp.Library.Extensions;
using Xunit;

namespace CSharp.Library.Tests
{
    public class QueryableTests
    {
        public class Customer
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }

        public class Line
        {
            public int Id { get; set; }
            public int OrderId { get; set; }
        }

        public class Order
        {
            public int Id { get; set; }
            public int CustomerId { get; set; }
            /// <summary>
            /// Virtual navigation properties give IncludePath the paths "Customer" and "Lines" to
            /// join.
            /// </summary>
            public virtual Customer Customer { get; set; }
            public virtual ICollection<Line> Lines { get; set; }
        }

        public class ShopContext : DbContext
        {
            public ShopContext(SqlConnection connection, DbCompiledModel model) : base(connection, model, true)
            {
            }
        }

        private static ShopContext CreateContext()
        {
            // A null initializer stops EF from creating or checking the database when the context
            // is first used.
            Database.SetInitializer<ShopContext>(null);
            var builder = new DbModelBuilder();
            // Only Order is registered; Customer and Line enter the model through its navigation
            // properties.
            builder.Entity<Order>();
            // Naming the provider and its manifest token lets the model be built without opening a
            // connection to find them out.
            var model = builder.Build(new DbProviderInfo("System.Data.SqlClient", "2008")).Compile();
            // The base constructor's true argument makes the context own the connection, so
            // disposing the context also disposes it.
            return new ShopContext(new SqlConnection("Data Source=.;Initial Catalog=Shop"), model);
        }

        [Fact]
        public void IncludePathJoinsEachPath()
        {
            using (var context = CreateContext())
            {
                var orders = context.Set<Order>();
                var plain = orders.ToString();
                var one = orders.IncludePath("Customer").ToString();
                var both = orders.IncludePath("Customer", "Lines").ToString();

                // Without an include the query reads the Orders table alone, so no JOIN appears.
                Assert.DoesNotContain("JOIN", plain);
                Assert.Contains("[Customers]", one);
                Assert.DoesNotContain("[Lines]", one);
                Assert.Contains("[Customers]", both);
                Assert.Contains("[Lines]", both);
            }
        }

        [Fact]
        public void IncludePathGivesBackANullSourceOrNoPaths()
        {
            using (var context = CreateContext())
            {
                IQueryable<Order> orders = context.Set<Order>();

                // A null source is expected to come back as null rather than throw.
                Assert.Null(((IQueryable<Order>)null).IncludePath("Customer"));
                // With no paths the same query instance comes back unchanged.
                Assert.Same(orders, orders.IncludePath());
            }
        }
    }
}
