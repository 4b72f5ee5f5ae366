namespace ABTesting
{
    public sealed class TestInfo
    {
        public readonly int TestGroup;
        public readonly string ActiveTestName;

        public TestInfo(int testGroup, string activeTestName)
        {
            TestGroup = testGroup;
            ActiveTestName = activeTestName;
        }
    }
}
