/*
 * Checks that WrappedTypeMapper keeps Ax-name to wrapper-name pairs per kind in AxDynWrappers.xml,
 * rebuilding the mapper after each batch of writes so every lookup reads the saved file.
 */
using Xunit;

namespace AxaptaObjectWrapper.Tests
{
    public class WrappedTypeMapperTests : TestDirectory
    {
        [Fact]
        public void EachKind_IsInserted_LookedUpBothWays_AndDeleted_InTheSavedFile()
        {
            WrappedTypeMapper clsMapper = new WrappedTypeMapper("", m_clsDTE);
            Assert.True(clsMapper.InsertWrappedClass("SampleCalc", "CalcWrapper"));
            Assert.True(clsMapper.InsertWrappedTable("SampleTable", "TableWrapper"));
            Assert.True(clsMapper.InsertWrappedEnumeration("SampleStatus", "StatusEnum"));
            // A second insert for an Ax class already mapped is refused.
            Assert.False(clsMapper.InsertWrappedClass("SampleCalc", "OtherWrapper"));

            clsMapper = new WrappedTypeMapper("", m_clsDTE);
            Assert.Equal("CalcWrapper", clsMapper.GetWrapperNameForAxClass("SampleCalc"));
            Assert.Equal("TableWrapper", clsMapper.GetWrapperNameForAxTable("SampleTable"));
            Assert.Equal("StatusEnum", clsMapper.GetWrapperNameForAxEnumeration("SampleStatus"));
            // Lookups are kept apart by kind, and a miss returns an empty string, not null.
            Assert.Equal("", clsMapper.GetWrapperNameForAxTable("SampleCalc"));
            Assert.Equal("SampleCalc", clsMapper.GetAxNameForWrapper(tvNodeType.Class, "CalcWrapper"));
            Assert.Equal("SampleTable", clsMapper.GetAxNameForWrapper(tvNodeType.Table, "TableWrapper"));
            Assert.Equal("SampleStatus", clsMapper.GetAxNameForWrapper(tvNodeType.Enum, "StatusEnum"));
            Assert.Equal("", clsMapper.GetAxNameForWrapper(tvNodeType.Enum, "CalcWrapper"));

            clsMapper.DeleteWrappedElement(tvNodeType.Class, "SampleCalc");
            clsMapper.DeleteWrappedElement(tvNodeType.Table, "SampleTable");
            // Deleting under the wrong kind leaves the enumeration entry in place, as the lookup
            // below shows.
            clsMapper.DeleteWrappedElement(tvNodeType.Job, "SampleStatus");
            clsMapper = new WrappedTypeMapper("", m_clsDTE);
            Assert.Equal("", clsMapper.GetWrapperNameForAxClass("SampleCalc"));
            Assert.Equal("", clsMapper.GetWrapperNameForAxTable("SampleTable"));
            Assert.Equal("StatusEnum", clsMapper.GetWrapperNameForAxEnumeration("SampleStatus"));
            Assert.Equal(new[] { "AxDynWrappers.xml", "AxDynWrappers.xml", "AxDynWrappers.xml" }, Host.AddedItems);
        }
    }
}
