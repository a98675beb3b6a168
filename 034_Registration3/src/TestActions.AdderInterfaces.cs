/*
 * Nests two private interfaces in TestActions, each declaring one two-int method returning an int.
 */
namespace Registration3
{
    public abstract partial class TestActions
    {
        private interface IAlternateAdder {
            int Add2(int a, int b);
            
        }
        private interface IAdder{
            int Add(int a, int b);
            
        }
    }
}
