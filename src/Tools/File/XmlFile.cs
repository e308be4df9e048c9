/*
 * Wraps one in-memory XmlDocument and offers path-based reads and writes on it. Failure comes back
 * as false or null, and the reason is stored in Message instead of being thrown. Most public calls
 * clear the message, then select nodes with the XPath string they are given. The writing calls go
 * through MakeNode, which creates each missing element along a slash-separated path before
 * writing. A typical sequence is Create or Load, then node and attribute calls, then Save, all
 * working on the same document.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Tools.File
{
	public class XmlFile
	{
		private const string strClassName = "XmlFile";
		private const string strDebugTitle = "XmlFile: ";
		/// <summary>
		/// The single document that every method reads and changes; Load fills this same object.
		/// </summary>
		private XmlDocument xmlDoc = new XmlDocument();
		/// <summary>
		/// Error text of the latest failing call; ClearMessage resets it at the start of most
		/// calls, so an old message does not outlive a later call.
		/// </summary>
		private string errMessage = "";
		private const string encDefault = "utf-8";

		public string Message { get { return errMessage; } }
		public XmlFile()
		{

		}
		~XmlFile()
		{

		}
		private void ClearMessage()
		{
			errMessage = "";
		}
		/// <summary>
		/// Null is stored as empty, so Message never returns null.
		/// </summary>
		private void SetMessage(string msg)
		{
			if (msg == null)
			{
				msg = "";
			}
			errMessage = msg;
		}

		/// <summary>
		/// Returns the first node matching the path, building it first if nothing matches. Building
		/// walks the path one segment at a time and grows an absolute path. Each prefix that
		/// already exists becomes the parent, and each missing segment becomes a new element under
		/// the last parent. Example: with root config holding only db, /config/db/host selects
		/// nothing, so /config and /config/db are found and host is appended under db. Null means
		/// the path still selects nothing, or an exception occurred; Message holds the reason.
		/// </summary>
		private XmlNode MakeNode(string strNodePath)
		{
			ClearMessage();

			try
			{
				//ノードを検索する
				XmlNodeList nodeList = xmlDoc.SelectNodes(strNodePath);

				//ノードが見つからなかったら
				if (nodeList == null || nodeList.Count == 0)
				{
					XmlNode parent = xmlDoc.DocumentElement;
					string findPath = "";
					//ノードを作る
					string[] nList = strNodePath.Split('/');
					for (int i = 0; i < nList.Length; i++)
					{
						//ノード名が空でなければ
						if (nList[i].Length != 0)
						{
							findPath += '/' + nList[i];
							XmlNode findNode = xmlDoc.SelectSingleNode(findPath);
							if (findNode != null)
							{
								parent = findNode;
							}
							else
							{
								//ノードを作る
								XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, nList[i], null);
								// With no parent yet (an empty document), the first new element
								// becomes the document element.
								if (parent == null)
								{
									xmlDoc.AppendChild(node);
								}
								else
								{
									parent.AppendChild(node);
								}
								parent = node;
							}
						}
					}
				}

				//ノードを検索する
				XmlNode retNode = xmlDoc.SelectSingleNode(strNodePath);
				//ノードが見つかったら
				if (retNode != null)
				{
					return retNode;
				}
				else
				{
					SetMessage("ノードを作成できません");
				}
			}
			catch (Exception ex)
			{
				SetMessage(ex.Message);
				return null;
			}
			return null;
		}
		public bool Create() { return Create(encDefault); }
		/// <summary>
		/// A null or empty encoding falls back to "utf-8". A document holds one declaration, so
		/// calling this again fails and returns false.
		/// </summary>
		public bool Create(string enc)
		{
			ClearMessage();

			if (enc == null || enc.Length == 0)
			{
				enc = encDefault;
			}
			// Inserting before DocumentElement puts the declaration first; with no element yet the
			// reference is null, and the declaration is simply appended.
			try
			{
				//xmlヘッダ作成
				XmlDeclaration decXml = xmlDoc.CreateXmlDeclaration("1.0", enc, null);
				//一番先頭に挿入
				xmlDoc.InsertBefore(decXml, xmlDoc.DocumentElement);
			}
			catch (Exception ex)
			{
				SetMessage(ex.Message);
				return false;
			}
			return true;
		}

		public bool Load(string file)
		{
			ClearMessage();

			try
			{
				// Clearing the resolver keeps Load from fetching external resources, such as a
				// referenced DTD, while parsing.
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(file);
			}
			catch (Exception ex)
			{
				SetMessage(ex.Message);
				return false;
			}
			return true;
		}



		public bool Save(string file)
		{
			ClearMessage();
			try
			{
				xmlDoc.Save(file);
			}
			catch (Exception ex)
			{
				SetMessage( ex.Message);
				return false;
			}
			return true;
		}


		/// <summary>
		/// True means the path now selects a node, either found or newly built; otherwise Message
		/// holds the reason.
		/// </summary>
		public bool CreateNode(string strNodePath)
		{
			//パスからノードを探す
			//見つからなかったら新規に作る
			XmlNode node = MakeNode(strNodePath);
			if (node != null)
			{
				return true;
			}
			return false;
		}

		public bool RemoveNode(string strNodePath)
		{
			ClearMessage();
			try
			{

				// Only the first node matching the path is removed; further matches stay in the
				// document.
				XmlNode removeNode = xmlDoc.SelectSingleNode(strNodePath);
				//ノード見つかった
				if (removeNode != null)
				{
					// RemoveAll drops the node's children and attributes before the node is
					// detached from its parent.
					removeNode.RemoveAll();
					removeNode.ParentNode.RemoveChild(removeNode);

					return true;
				}
				SetMessage( "ノードが見つかりません");
			}
			catch ( Exception ex)
			{
				SetMessage(ex.Message);
				return false;
			}

			return false;
		}
		public XmlNodeList GetNodeList(string strNodePath)
		{
			ClearMessage();
			try
			{
				XmlNodeList linkList = xmlDoc.SelectNodes(strNodePath);
				// An empty match is reported as null with a message, so callers never receive an
				// empty list.
				if (linkList != null && linkList.Count > 0)
				{
					return linkList;
				}
				SetMessage( "ノードが見つかりません");
			}
			catch ( Exception ex)
			{
				SetMessage(ex.Message);
				return null;
			}
			return null;
		}

		/// <summary>
		/// Gives one string per matched node by joining that node's direct text children, each
		/// trimmed of spaces, tabs and line breaks. Element and other child kinds add nothing, so
		/// &lt;a&gt; x &lt;b/&gt; y &lt;/a&gt; yields "xy" and a node without text yields an empty
		/// string. Null means no match or an exception, with Message set by GetNodeList or here.
		/// </summary>
		public string[] GetNodeTextList(string strNodePath)
		{
			try
			{
				XmlNodeList linkList = GetNodeList(strNodePath);
				if (linkList != null)
				{
					List<string> result = new List<string>();
					XmlNode node;
					for (int i = 0; i < linkList.Count; i++)
					{
						node = linkList[i];
						string text = "";
						foreach (XmlNode child in node.ChildNodes)
						{
							if (child.NodeType == XmlNodeType.Text)
							{
								string value = child.Value.Trim(" \r\n\t".ToCharArray());
								text += value;
							}
						}
						result.Add(text);
					}
					return result.ToArray();

				}
			}
			catch ( Exception ex)
			{
				SetMessage( ex.Message);
				return null;
			}
			return null;
		}


		public XmlNode GetSingleNode(string strNodePath)
		{
			ClearMessage();
			try
			{
				XmlNode node = xmlDoc.SelectSingleNode(strNodePath);
				if (node != null)
				{
					return node;
				}
				SetMessage( "ノードが見つかりません");
			}
			catch ( Exception ex)
			{
				SetMessage(ex.Message);
				return null;
			}
			return null;
		}

		/// <summary>
		/// Joins text the same way as GetNodeTextList, but for the first match only; an element
		/// with no direct text returns an empty string, not null.
		/// </summary>
		public string GetSingleNodeText(string strNodePath)
		{
			try
			{
				XmlNode node = GetSingleNode(strNodePath);
				if (node != null)
				{
					//テキストノードを探す
					string result = "";
					foreach (XmlNode child in node.ChildNodes)
					{
						if (child.NodeType == XmlNodeType.Text)
						{
							string value = child.Value.Trim(" \r\n\t".ToCharArray());
							result += value;
						}
					}

					//見つけたテキストノードの値を返す
					return result;
				}
			}
			catch ( Exception ex)
			{
				SetMessage(ex.Message);
				return null;
			}
			return null;

		}
		/// <summary>
		/// Keeps each trimmed direct text child as its own entry instead of joining them, so
		/// &lt;a&gt; x &lt;b/&gt; y &lt;/a&gt; gives two entries, x and y.
		/// </summary>
		public string[] GetSingleNodeTextLines(string strNodePath)
		{
			try
			{
				XmlNode node = GetSingleNode(strNodePath);
				if (node != null)
				{
					//テキストノードを探す
					List<string> result = new List<string>();
					foreach (XmlNode child in node.ChildNodes)
					{
						if (child.NodeType == XmlNodeType.Text)
						{
							string value = child.Value.Trim(" \r\n\t".ToCharArray());
							result.Add(value);
						}
					}

					//見つけたテキストノードの値を返す
					return result.ToArray();
				}
			}
			catch ( Exception ex)
			{
				SetMessage(ex.Message);
				return null;
			}
			return null;
		}

		/// <summary>
		/// Setting InnerText replaces every existing child of the found or built node with a single
		/// text node.
		/// </summary>
		public bool SetNodeText(string strNodePath, string value)
		{
			ClearMessage();
			try
			{
				XmlNode node = MakeNode(strNodePath);
				if (node != null)
				{
					node.InnerText = value;
					return true;
				}
				
			}
			catch ( Exception ex)
			{
				SetMessage( ex.Message);
				return false;
			}
			return false;

		}
		/// <summary>
		/// Unlike SetNodeText, existing children stay, and the new text node is placed after them.
		/// </summary>
		public bool AppendNodeText(string strNodePath, string value)
		{
			ClearMessage();
			try
			{
				XmlNode node = MakeNode(strNodePath);
				if (node != null)
				{
					//テキストを設定する
					XmlNode textNode = node.AppendChild(xmlDoc.CreateTextNode(value));
					if (textNode != null)
					{
						return true;
					}
					SetMessage( "テキストを設定できません");

				}
			}
			catch ( Exception ex)
			{
				SetMessage(ex.Message);
				return false;
			}
			return false;
		}


		/// <summary>
		/// Appending an attribute whose name is already present replaces the old one, so repeated
		/// calls update the value instead of adding duplicates.
		/// </summary>
		public bool SetAttribute(string strNodePath, string key, string value)
		{
			ClearMessage();
			try
			{

				XmlNode node = MakeNode(strNodePath);
				if (node != null)
				{
					XmlAttribute attr = xmlDoc.CreateAttribute(key);
					attr.Value = value;
					node.Attributes.Append(attr);
					return true;
				}
			}
			catch ( Exception ex)
			{
				SetMessage(ex.Message);
				return false;
			}
			return false;
		}
		/// <summary>
		/// Compares key with each attribute's full name, so a prefixed attribute needs its prefix
		/// in key; value stays empty whenever false is returned.
		/// </summary>
		public bool GetAttribute(string strNodePath, string key, out string value)
		{
			value = "";
			ClearMessage();
			try
			{
				XmlNode node = xmlDoc.SelectSingleNode( strNodePath);
				if (node == null)
				{
					SetMessage( "ノードが見つかりません");
					return false;
				}
				foreach (XmlAttribute attr in node.Attributes)
				{
					if (attr.Name == key)
					{
						value = attr.Value;
						return true;
					}
				}
				SetMessage( "キーが見つかりません");
			}
			catch ( Exception ex)
			{
				SetMessage(ex.Message);
				return false;
			}
			return false;
		}

		/// <summary>
		/// A found node without attributes yields an empty array; null is kept for a missing node
		/// or an exception.
		/// </summary>
		public XmlAttr[] GetAttribute(string strNodePath)
		{
			ClearMessage();
			try
			{
				XmlNode node = xmlDoc.SelectSingleNode(strNodePath);
				if (node == null)
				{
					SetMessage("ノードが見つかりません");
					return null;
				}
				List<XmlAttr> retList = new List<XmlAttr>();

				if (node.Attributes != null)
				{
					foreach (XmlAttribute attr in node.Attributes)
					{
						retList.Add(new XmlAttr(attr.Name, attr.Value));
					}
				}
				return retList.ToArray();
			}
			catch (Exception ex)
			{
				SetMessage(ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Detached name and value pair copied from an attribute; ToString renders it in the form
		/// name="value".
		/// </summary>
		public struct XmlAttr
		{
			public string Name;
			public string Value;
			internal XmlAttr(string name, string value)
			{
				Name = name;
				Value = value;
			}
			public override string ToString()
			{
				return Name + "=\"" + Value + "\"";
			}
		}

		public bool RemoveAttribute(string strNodePath)
		{
			return RemoveAttribute( strNodePath, null);
		}
		/// <summary>
		/// A null or empty key removes every attribute of the first matching node. Otherwise only
		/// the first attribute whose full name equals key is removed, and the method returns at
		/// once, so the loop never continues over the changed collection.
		/// </summary>
		public bool RemoveAttribute(string strNodePath, string key)
		{
			ClearMessage();
			try
			{
				XmlNode node = xmlDoc.SelectSingleNode(strNodePath);
				if (node == null)
				{
					SetMessage( "ノードが見つかりません");
					return false;
				}

				//全ての属性を削除
				if (key == null || key.Length == 0)
				{
					node.Attributes.RemoveAll();
					return true;
				}

				//指定されたキー属性ならそれだけ削除
				foreach (XmlAttribute attr in node.Attributes)
				{
					if (attr.Name == key)
					{
						node.Attributes.Remove(attr);
						return true;
					}
				}
				SetMessage( "キーが見つかりません");

			}
			catch ( Exception ex)
			{
				SetMessage(ex.Message);
				return false;
			}
			return false;
		}
		/// <summary>
		/// When mode is true, the comment goes just before the node inside its parent. When false,
		/// it becomes the node's first child, or its only child if the node is empty, since
		/// InsertBefore with a null reference appends.
		/// </summary>
		public bool SetComment(string strNodePath, string comment, bool mode)
		{
			ClearMessage();
			try
			{
				XmlNode node = xmlDoc.SelectSingleNode( strNodePath);
				if (node == null)
				{
					SetMessage( "ノードが見つかりません");
					return false;
				}

				XmlComment comm = xmlDoc.CreateComment( comment);
				if (comm == null)
				{
					SetMessage( "コメント作成に失敗しました");
					return false;
				}
				XmlNode insertNode;
				//ブロック前
				if (mode)
				{
					insertNode = node.ParentNode.InsertBefore( comm, node);
				}
				//ブロック内先頭
				else
				{
					insertNode = node.InsertBefore( comm, node.FirstChild);
				}
				if (insertNode != null)
				{
					return true;
				}
				SetMessage( "コメント設定に失敗しました");

			}
			catch ( Exception ex)
			{


				SetMessage(ex.Message);
				return false;
			}
			return false;

		}
	}
}
