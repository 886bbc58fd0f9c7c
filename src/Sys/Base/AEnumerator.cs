/*
 * Forwards Current, MoveNext and Reset to a wrapped IEnumerator, so subclasses can override
 * Current to change what each step yields.
 */
using System;
using System.Xml.Serialization;

using System.Collections;

namespace Sys.Base
{
	public abstract class AEnumerator : IEnumerator 
	{
		IEnumerator m_oEnumerator;

		public AEnumerator(IEnumerator oEnumerator)
		{
            m_oEnumerator = oEnumerator;
		}

		public IEnumerator oEnumerator
		{
			get {return m_oEnumerator;}
		}

		#region IEnumerator

		public virtual object Current{get{return m_oEnumerator.Current;}}

		public void Reset(){m_oEnumerator.Reset();}

		public bool MoveNext(){return m_oEnumerator.MoveNext();}

		#endregion

		#region IObj

		public string sName
		{
			get
			{
				return this.GetType().ToString();
			}
			// The setter never stores anything; it only sends a message naming the runtime type to
			// g.AddError.
			set
			{
				g.AddError(  "Type must to override property \"set Name\"... Type Info:" 
                           + this.GetType().ToString());
			}
		}

		#endregion
	}
}
