// Stands in for the Entitas core: a matcher tests an entity against all-of, any-of and none-of index sets.
using System.Collections.Generic;
using System.Linq;

namespace Entitas {
    public class Matcher : IAllOfMatcher, IAnyOfMatcher, INoneOfMatcher {
        static readonly int[] NoIndices = new int[0];

        readonly int[] _allOfIndices;
        readonly int[] _anyOfIndices;
        readonly int[] _noneOfIndices;
        readonly int[] _indices;

        /// <summary>
        /// Used only to print the matcher; it plays no part in matching or equality.
        /// </summary>
        public string[] componentNames;

        Matcher(IEnumerable<int> allOf, IEnumerable<int> anyOf, IEnumerable<int> noneOf, string[] componentNames) {
            _allOfIndices = allOf.Distinct().OrderBy(i => i).ToArray();
            _anyOfIndices = anyOf.Distinct().OrderBy(i => i).ToArray();
            _noneOfIndices = noneOf.Distinct().OrderBy(i => i).ToArray();
            _indices = _allOfIndices.Concat(_anyOfIndices).Concat(_noneOfIndices).Distinct().OrderBy(i => i).ToArray();
            this.componentNames = componentNames;
        }

        public int[] indices { get { return _indices; } }
        public int[] allOfIndices { get { return _allOfIndices; } }
        public int[] anyOfIndices { get { return _anyOfIndices; } }
        public int[] noneOfIndices { get { return _noneOfIndices; } }

        public static IAllOfMatcher AllOf(params int[] indices) {
            return new Matcher(indices, NoIndices, NoIndices, null);
        }

        public static IAllOfMatcher AllOf(params IMatcher[] matchers) {
            return new Matcher(mergeIndices(matchers), NoIndices, NoIndices, namesOf(matchers));
        }

        /// <summary>
        /// Only the matcher form of AnyOf exists in this stub; Entitas also has an AnyOf that takes
        /// component indices.
        /// </summary>
        public static IAnyOfMatcher AnyOf(params IMatcher[] matchers) {
            return new Matcher(NoIndices, mergeIndices(matchers), NoIndices, namesOf(matchers));
        }

        // The chained forms return a new matcher, so a cached matcher is never changed.
        IAnyOfMatcher IAllOfMatcher.AnyOf(params int[] indices) {
            return new Matcher(_allOfIndices, indices, _noneOfIndices, componentNames);
        }

        IAnyOfMatcher IAllOfMatcher.AnyOf(params IMatcher[] matchers) {
            return new Matcher(_allOfIndices, mergeIndices(matchers), _noneOfIndices, componentNames ?? namesOf(matchers));
        }

        INoneOfMatcher IAllOfMatcher.NoneOf(params int[] indices) {
            return noneOf(indices, null);
        }

        INoneOfMatcher IAllOfMatcher.NoneOf(params IMatcher[] matchers) {
            return noneOf(mergeIndices(matchers), namesOf(matchers));
        }

        INoneOfMatcher IAnyOfMatcher.NoneOf(params int[] indices) {
            return noneOf(indices, null);
        }

        INoneOfMatcher IAnyOfMatcher.NoneOf(params IMatcher[] matchers) {
            return noneOf(mergeIndices(matchers), namesOf(matchers));
        }

        INoneOfMatcher noneOf(IEnumerable<int> indices, string[] names) {
            return new Matcher(_allOfIndices, _anyOfIndices, indices, componentNames ?? names);
        }

        public bool Matches(Entity entity) {
            return entity.HasComponents(_allOfIndices)
                && (_anyOfIndices.Length == 0 || entity.HasAnyComponent(_anyOfIndices))
                && !entity.HasAnyComponent(_noneOfIndices);
        }

        public override bool Equals(object obj) {
            var other = obj as Matcher;
            return other != null
                && other._allOfIndices.SequenceEqual(_allOfIndices)
                && other._anyOfIndices.SequenceEqual(_anyOfIndices)
                && other._noneOfIndices.SequenceEqual(_noneOfIndices);
        }

        public override int GetHashCode() {
            return hashOf(_noneOfIndices, hashOf(_anyOfIndices, hashOf(_allOfIndices, 17)));
        }

        public override string ToString() {
            var parts = new List<string>();
            if (_allOfIndices.Length > 0) {
                parts.Add("AllOf(" + names(_allOfIndices) + ")");
            }

            if (_anyOfIndices.Length > 0) {
                parts.Add("AnyOf(" + names(_anyOfIndices) + ")");
            }

            if (_noneOfIndices.Length > 0) {
                parts.Add("NoneOf(" + names(_noneOfIndices) + ")");
            }

            return string.Join(".", parts);
        }

        static int hashOf(int[] indices, int hash) {
            foreach (var i in indices) {
                hash = hash * 31 + i;
            }

            // Marks the end of a set, so AllOf(1).AnyOf(2) and AllOf(1, 2) differ.
            return hash * 31 - 1;
        }

        string names(int[] indices) {
            return string.Join(", ", indices.Select(i => componentNames != null && i < componentNames.Length ? componentNames[i] : i.ToString()));
        }

        /// <summary>
        /// Every index of each given matcher is merged, so AllOf(AllOf(1, 2)) gives indices 1 and
        /// 2; Entitas instead throws when a matcher passed here has more than one index.
        /// </summary>
        static IEnumerable<int> mergeIndices(IMatcher[] matchers) {
            return matchers.SelectMany(m => m.indices);
        }

        static string[] namesOf(IMatcher[] matchers) {
            foreach (var m in matchers) {
                var matcher = m as Matcher;
                if (matcher != null && matcher.componentNames != null) {
                    return matcher.componentNames;
                }
            }

            return null;
        }
    }
}
