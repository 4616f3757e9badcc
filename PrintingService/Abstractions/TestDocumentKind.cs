/*
 * Lists the kinds of test document, numbered 0 (TestPage) through 4 (TestReport).
 */
namespace PrintingService.Abstractions
{
    public enum TestDocumentKind
    {
        TestPage,
        CpTable,
        CpTest,
        TestReceipt,
        TestReport
    }
}
