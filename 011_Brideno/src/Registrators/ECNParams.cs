/*
 * Holds the registrator's serial port name; the parameterless constructor leaves it null, the
 * other constructor sets it from its argument.
 */
using System.IO.Ports;

namespace Brideno.Registrators
{
  public class ECNParams
  {
    #region Конструкторы
    public ECNParams()
    {

    }

    public ECNParams(string port)
    {
      PortName = port;
    }
        #endregion
       
        #region Cвойства для интерфейса
        
        string portName;
        public string PortName
        {
            get { return portName; }
            set { portName = value; }
        }

    #endregion 
   }
}
