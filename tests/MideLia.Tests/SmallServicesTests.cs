/*
 * Checks three small services against the test model: a provider that lists a document's elements
 * of one class, a store of insert-to-host records, and a line comparer.
 */
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Common.ValueProviders.Implementations.ElementValues;
using MideLia.ElementExtentions.StorageClasses;
using MideLia.Geometry;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>Job 20: the small services of the parts MideLia.Common.ValueProviders.Implementations, MideLia.ElementExtentions.StorageClasses and MideLia.Geometry.</summary>
    public class SmallServicesTests
    {
        [Fact]
        public void ElementsOfATypeAreReadFromTheDocumentAsItIsNow()
        {
            var model = new Model();
            var provider = new ElementsProviderOfType(typeof(Wall));

            // The model holds four walls; the provider reads the document again on each call, so
            // after W2 is deleted the next result holds only W1, S1 and W3, in that order.
            Assert.Equal(4, provider.Provide(model.Doc).Count);
            using (var t = new Transaction(model.Doc, "delete"))
            {
                t.Start();
                model.Doc.Delete(model.Named["W2"].Id);
                t.Commit();
            }
            Assert.Equal(new[] { model.Named["W1"].Id, model.Named["S1"].Id, model.Named["W3"].Id }, provider.Provide(model.Doc).Select(x => x.Id));
        }

        [Fact]
        public void DeletingAnInsertedElementRemovesOnlyItsFirstRecord()
        {
            var model = new Model();
            Element wall = model.Named["W1"], window = model.Named["Window"], door = model.Named["Door"];
            var data = new InsertedElementData();
            data.AddItem(wall, window);
            data.AddItem(wall, door);
            data.AddItem(model.Named["W2"], window);

            // Only the first record whose inserted element is the window is removed, the one on
            // W1; the window's record on W2 stays and is now second, after the door.
            data.Delete(window);

            Assert.Equal(new[] { door, window }, data.Items.Select(x => x.InsertedElement));
            Assert.Equal(model.Named["W2"], data.Items[1].RelatedElement);
        }

        [Fact]
        public void LinesAreEqualOnlyWithTheirEndPointsInTheSameOrder()
        {
            var comparer = new LineComparer();
            Line line = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(10, 0, 0));
            Line same = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(10, 0, 0));
            Line reversed = Line.CreateBound(new XYZ(10, 0, 0), new XYZ(0, 0, 0));

            Assert.True(comparer.Equals(line, same));
            Assert.Equal(comparer.GetHashCode(line), comparer.GetHashCode(same));
            Assert.False(comparer.Equals(line, reversed));
            // line and same collapse into one while reversed counts apart, which gives two
            // distinct lines.
            Assert.Equal(2, new[] { line, same, reversed }.Distinct(comparer).Count());
        }
    }
}
