/*
 * Exception that carries a color, a source object and a string value, all set once in the
 * constructor and exposed read-only.
 */
using System;
using System.Drawing;

namespace A {
	public class cExceptionColor : System.ApplicationException {
		/// <summary>
		/// The base constructor is called without arguments, so the message is
		/// ApplicationException's default one.
		/// </summary>
		public cExceptionColor(object zoSource, Color zoColor, String zsValue) {
			m_oColor = zoColor;
			m_oSource = zoSource;
			m_sValue = zsValue;
		}

        private Color m_oColor;
        /// <summary>
        /// Gets the Exception Color.
        /// </summary>
        public Color oColor { get { return m_oColor; } }

        private object m_oSource;
        /// <summary>
        /// Gets the Exception Source.
        /// </summary>
		public object oSource { get { return m_oSource; } }

		private string m_sValue;
		public string sValue { get { return m_sValue; } }
	}
}
