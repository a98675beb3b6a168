/*
 * Default IMethod that keeps Params and Results non-null by turning null into empty arrays, and
 * reports NotImplementedYet from Process; derived methods override Name and Process.
 */
using System;
using Spectr.Model;

namespace Spectr.Model
{
    public class BaseMethod : IMethod
    {
        string[] par = new string[0];
        string[] res = new string[0];
        MethodErrorCode err;
        public MethodErrorCode ErrorCode => err;
        public virtual string Name => "BaseMethod";

        public string[] Params { get => par; set => par = value == null ? new string[0] : value; }
        public string[] Results { get => res; set => res = value == null ? new string[0] : value; }
        public virtual MethodErrorCode Process(string[] pars, Action<int, int> callback) { err = MethodErrorCode.NotImplementedYet; return err; }

    }
}
