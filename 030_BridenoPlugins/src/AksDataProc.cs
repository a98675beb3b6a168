/*
 * Base for data-processing plugins, which are looked up by class name in this namespace and
 * assembly and then given telemetry words or registered data to transform.
 */
using System;
using System.Reflection;

namespace Brideno.Plugins;

public abstract class AksDataProc
{
    public abstract UInt16[] ProcData(UInt16[] dataB, int teleDataCount, Brideno.Registration.Planshet plt);

    public static AksDataProc? Create(string name)
    {
        AksDataProc? plg = null;
        try
        {
            // A name such as "aks_ak_proc" becomes Brideno.Plugins.aks_ak_proc.
            var space = typeof(AksDataProc).Namespace + "." + name;
            // An unknown type name yields null rather than an exception, and a type that is not an
            // AksDataProc also gives null through the as cast.
            plg = Assembly.GetAssembly(typeof(AksDataProc)).CreateInstance(space) as AksDataProc;
        }
        catch (Exception ex)
        {
            throw new Exception("Ошибка создания плагина " + name + ": " + ex.Message, ex);
        }

        return plg;
    }

    public virtual void ProcData(RegistredData data)
    {
        // for override
    }

    /// <summary>
    /// Создать экземпляр класса обработки данных.
    /// </summary>
    /// <param name="name">Имя класса</param>
    /// <returns>Созданный экземпляр или null</returns>
    public static AksDataProc? TryCreate(string? name)
    {
        if(name == null || name.Trim().Length == 0)
        {
            return null;
        }

        try
        {
            return Create(name);
        }
        catch
        {
            return null;
        }
    }
}
