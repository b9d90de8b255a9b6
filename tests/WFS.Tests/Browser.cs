using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace WFS.Tests
{
	/// <summary>
	/// A cookie-keeping client (one ASP.NET session) that posts a page's form back the way a browser does.
	/// </summary>
	public sealed class Browser
	{
		private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
		private readonly Site site;

		public Browser(Site site)
		{
			this.site = site;
		}

		public Page Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, site.Url(path)));

		/// <summary>Clicks a Button (by name) or, with image, an ImageButton, with the page's hidden fields and the given fields.</summary>
		public Page Click(Page page, string button, bool image = false, Dictionary<string, string> fields = null, Dictionary<string, (string name, byte[] data)> files = null)
		{
			var values = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(page.Text, "<input[^>]*type=\"hidden\"[^>]*>"))
				values[Attribute(m.Value, "name")] = Attribute(m.Value, "value") ?? "";
			if (image)
			{
				values[button + ".x"] = "5";
				values[button + ".y"] = "5";
			}
			else if (button != null)
				values[button] = button;
			foreach (var field in fields ?? new Dictionary<string, string>())
				values[field.Key] = field.Value;

			HttpContent content;
			if (files == null)
				content = new FormUrlEncodedContent(values);
			else
			{
				var multipart = new MultipartFormDataContent();
				foreach (var value in values)
					multipart.Add(new StringContent(value.Value), value.Key);
				foreach (var file in files)
					multipart.Add(new ByteArrayContent(file.Value.data), file.Key, file.Value.name);
				content = multipart;
			}
			string action = Attribute(Regex.Match(page.Text, "<form[^>]*>").Value, "action");
			return Send(new HttpRequestMessage(HttpMethod.Post, new Uri(page.Url, action)) { Content = content });
		}

		private Page Send(HttpRequestMessage request)
		{
			HttpResponseMessage response = client.Send(request);
			return new Page(response.RequestMessage.RequestUri, response, response.Content.ReadAsByteArrayAsync().Result);
		}

		/// <summary>The HTML-decoded value of a double-quoted attribute of a tag, or null.</summary>
		public static string Attribute(string tag, string name)
		{
			Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
			return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
		}
	}

	public sealed class Page
	{
		public readonly Uri Url;
		public readonly HttpResponseMessage Response;
		public readonly byte[] Body;
		public readonly string Text;

		public Page(Uri url, HttpResponseMessage response, byte[] body)
		{
			Url = url;
			Response = response;
			Body = body;
			Text = System.Text.Encoding.UTF8.GetString(body);
		}

		/// <summary>The value of a text box or text area, by id.</summary>
		public string Box(string id)
		{
			Match m = Regex.Match(Text, "<textarea[^>]*id=\"" + id + "\"[^>]*>\\r?\\n?([^<]*)</textarea>|<input[^>]*value=\"([^\"]*)\"[^>]*id=\"" + id + "\"");
			return WebUtility.HtmlDecode(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
		}
	}
}
