using System;
using System.Reflection;

namespace Brideno.Plugins
{
	/// <summary> 
	/// Ova klasa predstavlja apstraktnu klasu iz koje treba definirati metodu za obradu podataka iz svake pojedinačne klase
	/// </summary>
	public abstract class AksDataProc
	{
		/// <summary> Ova je metoda pomoću koje se pozivaju razni obrađivači podataka koji su definirani u klasama.
		/// Prvotna namjena ove metode nije za <b>korisnika</b> već za <b>unutarnju obradu</b> podataka iz paketa. Pošto je ova metoda otvorena za korisnika, razvoj ovog dijela sustava prepušten je korisniku</summary>
		public abstract ushort[] ProcData(ushort[] dataB, int teleDataCount);

		/// <summary> Ova metoda stvara odgovarajuću instancu <see cref="AksDataProc"/> objekta, <b>koji se nalazi u istom namespacu</b> i u istoj DLL datoteci</summary>
		/// <param name="name">Naziv podklase iz koje se vrši obrada podataka</param>
		public static AksDataProc Create(string name)
		{
			AksDataProc tr;
			// TryCreate hides every failure as null, so this throws for any kind of failure, not
			// only for an unknown name.
			if((tr = TryCreate(name)) != null)
			return tr;
			throw new NotImplementedException("There is no " + name + " AksDataProc.");
		}

		public static AksDataProc TryCreate(string name)
		{
			try
			{
				Module module = typeof(AksDataProc).Module;
				// The name must be a simple class name in this namespace and module. It is matched
				// case-sensitively, and a type that is missing throws here.
				Type type = module.GetType(typeof(AksDataProc).Namespace + "." + name, true, false);
				// The type needs a parameterless constructor. A type that is not an AksDataProc
				// fails the cast, and the catch below turns that into null.
				return (AksDataProc)Activator.CreateInstance(type);
			}
			catch
			{
				return null;
			}	
		}

		protected AksDataProc()
		{  }
	}
}
