/*
 * Streams response output by decoding each written chunk, replacing a fixed name with a link, and
 * re-encoding the result into the wrapped stream.
 */
using Castle.MonoRail.Framework;
using System;
using System.IO;

namespace Controllers
{
	public class MyTransformFilter : TransformFilter
	{
		/// <summary>
		/// This is read when the filter is built, so a current HTTP request must exist at that
		/// point.
		/// </summary>
		readonly System.Text.Encoding encoding = System.Web.HttpContext.Current.Response.ContentEncoding;
		/// <summary>
		/// A single decoder is reused across writes so that multibyte characters split between
		/// chunks are completed on the next call.
		/// </summary>
		readonly System.Text.Decoder decoder;

		public MyTransformFilter(Stream baseStream) : base(baseStream)
		{
			decoder = encoding.GetDecoder();

		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (this.Closed) throw new ObjectDisposedException("MyTransformFilter");
			char[] chars = new char[decoder.GetCharCount(buffer, offset, count)];
			string s = new string(chars, 0, decoder.GetChars(buffer, offset, count, chars, 0));
			s = s.Replace("KWillow", "<a href='BlogOfKWillow'>KWILLOW</a>");
			byte[] b = encoding.GetBytes(s);
			BaseStream.Write(b, 0, b.Length);
		}
	}
}
