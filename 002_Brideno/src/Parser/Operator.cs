/*
 * Holds an operator symbol with its argument count and precedence, all set once in the constructor
 * and read back through accessor methods.
 */
namespace Brideno.Parser
{
    public class Operator
    {
        string oper;
        int args;
        int prec;

        public Operator(string _operator, int arguments, int precedence) { 
            oper = _operator;
            args = arguments;
            prec = precedence;
        }
        public int precedence(){ return prec; }
        public string getOperator(){return oper;}
        public int arguments() { return args; }

    }
}
