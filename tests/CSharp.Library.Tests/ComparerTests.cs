/*
 * Tests equality by key and the keyed set extensions. Each test builds small Person arrays whose
 * Id or Name repeat on purpose, so the expected result shows which duplicates the key merges. The
 * tests cover a key delegate, an equality delegate and a composite key array. They also check that
 * Remove drops every match, and that Contains, Distinct, Intersect and Except compare by the given
 * key.
 */
using System.Linq;
using CSharp.Library.Comparer;
using CSharp.Library.Extensions;
using Xunit;

namespace CSharp.Library.Tests
{
    public class ComparerTests
    {
        private class Person
        {
            public int Id;
            public string Name;

            public override string ToString()
            {
                // Returning Name makes a and b differ only in case, which the equality-delegate
                // case relies on.
                return Name;
            }
        }

        [Fact]
        public void KeyEqualityComparerComparesByKeyDelegateAndCompositeKey()
        {
            var a = new Person { Id = 1, Name = "Ann" };
            var b = new Person { Id = 1, Name = "ANN" };
            var c = new Person { Id = 2, Name = "Ann" };

            var byKey = new KeyEqualityComparer<Person>(p => p.Id);
            Assert.True(byKey.Equals(a, b));
            Assert.False(byKey.Equals(a, c));
            Assert.Equal(byKey.GetHashCode(a), byKey.GetHashCode(b));

            // without a key the hash falls back on ToString() in lower case
            var byDelegate = new KeyEqualityComparer<Person>((x, y) => x.Name.ToLower() == y.Name.ToLower());
            Assert.True(byDelegate.Equals(a, b));
            Assert.Equal(byDelegate.GetHashCode(a), byDelegate.GetHashCode(b));

            // The key is an array such as [1, "ann"]; a and b give equal arrays, while c gives [2,
            // "ann"] and differs only by Id.
            var composite = new KeyEqualityComparer<Person>(p => new object[] { p.Id, p.Name.ToLower() });
            Assert.True(composite.Equals(a, b));
            Assert.False(composite.Equals(a, c));
            Assert.Equal(composite.GetHashCode(a), composite.GetHashCode(b));
        }

        [Fact]
        public void RemoveDropsEveryMatchIncludingNeighbours()
        {
            // Matches sit next to each other (2, 2 and 4, 4), so removing one must not skip the
            // next.
            var left = new[] { 1, 2, 2, 3, 4, 4 }.Remove(i => i % 2 == 0);

            Assert.Equal(new[] { 1, 3 }, left);
        }

        [Fact]
        public void SetOperationsUseTheKey()
        {
            // Two persons share Id 2, so Distinct must merge them and Intersect must report 2 only
            // once.
            var list = new[] { new Person { Id = 1 }, new Person { Id = 2 }, new Person { Id = 2 } };
            var other = new[] { new Person { Id = 2 }, new Person { Id = 3 } };

            Assert.True(list.Contains(new Person { Id = 1 }, p => p.Id));
            Assert.False(list.Contains(new Person { Id = 3 }, p => p.Id));
            Assert.Equal(new[] { 1, 2 }, list.Distinct(p => p.Id).Select(p => p.Id));
            Assert.Equal(new[] { 2 }, list.Intersect(other, p => p.Id).Select(p => p.Id));
            // Only Id 1 of list is absent from other, whose Ids are 2 and 3.
            Assert.Equal(new[] { 1 }, list.Except(other, p => p.Id).Select(p => p.Id));
        }
    }
}
