using Castle.MonoRail.Framework;
using System;
using System.IO;

namespace Controllers
{
	public class MyTransformFilter : TransformFilter
	{
		public MyTransformFilter(Stream baseStream) : base(baseStream)
		{

		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (this.Closed) throw new ObjectDisposedException("MyTransformFilter");
			string s = System.Text.Encoding.Default.GetString(buffer, offset, count);
			// Only exact-case matches are replaced.
			s = s.Replace("KWillow", "<a href='BlogOfKWillow'>KWILLOW</a>");
			byte[] b = System.Text.Encoding.Default.GetBytes(s);
			// The rewritten text is longer, so the length of b is written rather than the count
			// passed in.
			BaseStream.Write(b, 0, b.Length);
		}
	}
}
