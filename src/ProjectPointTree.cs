/*
 * Shows a remote resource hierarchy as a lazily filled tree. Selecting a node asks for its
 * children at high priority, and expanding a node asks for each child's children at low priority,
 * so they are ready before the user opens them. Each request runs on its own worker thread, with
 * at most five at once and the rest queued. A worker fetches an XML listing, builds child nodes
 * off the UI thread, then uses Invoke to reach GettingChildNodesComplete on the UI thread. That
 * method adds the nodes, frees the slot for the next queued node and reports progress. The two
 * node lists and the counters are shared with workers and guarded by lock(this); Init must run
 * first, since it supplies the login and the status delegate.
 */
using System;
using System.Collections;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Text;
using System.IO;
using Autodesk.Buzzsaw.BzLocation.Component;
using PROJECTPOINTCLIENTLib;

namespace Autodesk.Buzzsaw.BzLocation
{
	internal class ProjectPointTree : TreeView
	{
		public ProjectPointTree()
		{
			// Selection fetches children urgently, expansion prefetches grandchildren, and handle
			// destruction aborts running workers.
			this.AfterSelect += new TreeViewEventHandler(this.AfterNodeSelected);
			this.AfterExpand += new TreeViewEventHandler(AfterNodeExpanded);
			this.HandleDestroyed += new EventHandler(this._DestroyedHandler);
		}

		/// <summary>
		/// Adds one root node and stores the login and status delegate that every later request
		/// relies on.
		/// </summary>
		public void Init(string rootUrl,
				   string displayName,
				   PPResourceType rootType,
				   ILogin login,
				   bool bShowFiles,
				   NodeLoadStatusDelegate statusDel)
		{
			_login = login;
			_bShowFiles = bShowFiles;
			_statusDelegate = statusDel;

			Nodes.Add(new PPTreeNode(this, rootUrl, displayName, _login, _bShowFiles, rootType));
		}

		/// <summary>
		/// Needs a selected node; with none, the cast yields null and the access throws. Returns
		/// null if the resource lookup failed.
		/// </summary>
		public IPPResource SelectedResource
		{
			get
			{
				PPTreeNode node = (PPTreeNode)this.SelectedNode;
				return node.PPResource;
			}
		}

		/// <summary>
		/// The location with a leading and a trailing slash, e.g. "site/proj" gives "/site/proj/".
		/// </summary>
		public string SelectedResourcePath
		{
			get
			{
				PPTreeNode node = (PPTreeNode)this.SelectedNode;

				return node.ResourceLocation + "/";
			}
		}

		private bool			_bShowFiles = true;
		/// <summary>
		/// FIFO queue of nodes waiting for a free thread; index 0 starts next.
		/// </summary>
		private ArrayList		_nodesWaitingToProcess = new ArrayList();
		/// <summary>
		/// Nodes whose worker thread is running; the only threads _KillWorkerThreads aborts.
		/// </summary>
		private ArrayList		_nodesProcessing = new ArrayList();
		private int				_nBackgroundThreads;
		private const int		MAX_BACKGROUND_THREADS = 5;
		private ILogin			_login;
		private NodeLoadStatusDelegate _statusDelegate;
		/// <summary>
		/// Completions since the lists last emptied; the numerator of the progress fraction.
		/// </summary>
		private int				_threadsCompleted;


		private void AfterNodeSelected(object sender, TreeViewEventArgs e)
		{
			PPTreeNode node = (PPTreeNode)e.Node;
			node.FillInChildren(true);
		}

		private void AfterNodeExpanded(object sender, TreeViewEventArgs e)
		{
			PPTreeNode node = (PPTreeNode)e.Node;

			// Repaints the expanded branch before the child requests are made.
			this.Update();

			node.FillInChildrensChildren();

		}

		/// <summary>
		/// Progress is completed / (completed + running + queued), e.g. 3 done, 2 running, 1 queued
		/// gives 3/6 = 0.5; with nothing counted it reports 0. Every caller holds the lock, so the
		/// delegate runs under it.
		/// </summary>
		private void _updateStatus()
		{
			int totalThreads = _nodesProcessing.Count + _nodesWaitingToProcess.Count;
			float percentDone = 0.0f;
			if (totalThreads + _threadsCompleted > 0)
			{
				percentDone = ((float)_threadsCompleted)/((float)(totalThreads + _threadsCompleted));
			}

			object[] objArray = new object[1];
			objArray[0] = percentDone;

			_statusDelegate.DynamicInvoke(objArray);
		}

		public delegate void GettingChildNodesCompleteDelegate(PPTreeNode node);

		/// <summary>
		/// Runs on the UI thread, reached through Invoke from the worker. Nodes are added before
		/// the lock is taken. Then the slot is handed straight to the head of the queue, so the
		/// running count never exceeds MAX_BACKGROUND_THREADS.
		/// </summary>
		public void GettingChildNodesComplete(PPTreeNode node)
		{
			node.AddNewNodes();

			Update();

			// remove the node from the queue
			lock (this)
			{
				_threadsCompleted++;
				node.WorkerThread = null;
				_nBackgroundThreads--;
				int i = _GetNodeInList(_nodesProcessing, node);
				if (i >= 0) _nodesProcessing.RemoveAt(i);

				if (_nodesWaitingToProcess.Count > 0)
				{
					PPTreeNode nextNode = (PPTreeNode)_nodesWaitingToProcess[0];
					_nodesWaitingToProcess.RemoveAt(0);

					_StartThread(nextNode);
				}

				_updateStatus();
			}
		}

		/// <summary>
		/// The caller has already marked the node ChildrenRequested. When nothing is pending, the
		/// completion count resets, so a new burst of requests reports progress from 0.
		/// </summary>
		public void GetNodeChildren(PPTreeNode node, bool bHighPriority)
		{
			// assume child state is already set
			lock (this)
			{
				if ((_nodesProcessing.Count + _nodesWaitingToProcess.Count) == 0)
				{
					_threadsCompleted = 0;
				}
				_updateStatus();

				// just start a thread
				if (_nBackgroundThreads < MAX_BACKGROUND_THREADS)
				{
					_StartThread(node);
				}
				else
				{
					// see if it's already in list
					int index = _GetNodeInList(_nodesWaitingToProcess, node);

					// A queued node is ChildrenRequested, not InProcess, so FillInChildren can ask
					// again. A high-priority request moves it to the front without leaving a
					// duplicate, and a low-priority repeat is ignored.
					if (bHighPriority)
					{
						// remove from low priority list
						if (index >= 0)
						{
							_nodesWaitingToProcess.RemoveAt(index);
						}

						Log("Queuing High Priority thread for " + node.Text);

						_nodesWaitingToProcess.Insert(0, node);
					}
					else if (index < 0)
					{
						Log("Queuing thread for " + node.Text);
						_nodesWaitingToProcess.Add(node);
					}
				}
			}

		}
		/// <summary>
		/// The aborts run on a new thread, so the handler itself never waits on the tree lock.
		/// </summary>
		private void _DestroyedHandler(object obj, EventArgs e)
		{
			Thread t = new Thread(new ThreadStart(this._KillWorkerThreads));
			t.Start();
		}

		private void _KillWorkerThreads()
		{
			// this is getting called in an odd thread.

			lock (this)
			{
				// abort all threads with nodes in the "processing" list
				foreach (PPTreeNode node in _nodesProcessing)
				{
					if (node.WorkerThread != null) node.WorkerThread.Abort();
				}
			}
		}

// helper functions
		private int _GetNodeInList(ArrayList nodeList, PPTreeNode node)
		{
			// Linear search by reference; returns -1 when the node is absent.
			for (int i = 0; i<nodeList.Count; i++)
			{
				if (node == nodeList[i]) return i;
			}
			return -1;
		}


		/// <summary>
		/// Callers hold the lock. InProcess is set before the thread starts, so later
		/// FillInChildren calls on this node do nothing.
		/// </summary>
		private void _StartThread(PPTreeNode node)
		{
			Log("Starting thread for " + node.Text);

			ThreadStart threadStart = new ThreadStart(node.FillInChildrenThreadProc);
			Thread	childrenThread = new Thread(threadStart);
			node.WorkerThread = childrenThread;
			node.ChildState = PPTreeNode.ChildStateEnum.InProcess;
			_nodesProcessing.Add(node);
			childrenThread.Start();
			_nBackgroundThreads++;

			_updateStatus();
		}
		internal class PPTreeNode : TreeNode
		{
			/// <summary>
			/// A node moves NotRequested → Requested (queued) → InProcess (thread started) → Done
			/// (nodes added). Only AddNewNodes sets Done.
			/// </summary>
			public enum ChildStateEnum
			{
				ChildrenNotRequested,
				ChildrenRequested,
				InProcess,
				Done
			}

			public PPTreeNode(ProjectPointTree tree,
				string resourceLocation,
				string displayName,
				ILogin login,
				bool bShowFiles,
				PPResourceType resourceType)
				: base(displayName)
			{
				_tree = tree;
				_resourceLocation = resourceLocation;
				_login = login;
				_bShowFiles = bShowFiles;
				_nodeType = resourceType;

				// Indexes refer to the tree's image list. A document gets an image only when files
				// are shown; types not listed keep the default.
				switch(_nodeType)
				{
				case PPResourceType.PPRESOURCETYPE_DOCUMENT:
					if (bShowFiles)
					{
						this.ImageIndex = 4;
						this.SelectedImageIndex = 4;
					}
					break;
				case PPResourceType.PPRESOURCETYPE_DOCUMENTSET:
					this.ImageIndex = 3;
					this.SelectedImageIndex = 3;
					break;
				case PPResourceType.PPRESOURCETYPE_FOLDER:
					this.ImageIndex = 2;
					this.SelectedImageIndex = 2;
					break;
				case PPResourceType.PPRESOURCETYPE_PROJECT:
					this.ImageIndex = 1;
					this.SelectedImageIndex = 1;
					break;
				case PPResourceType.PPRESOURCETYPE_SITE:
					this.ImageIndex = 0;
					this.SelectedImageIndex = 0;
					break;
				}
			}

			public Thread WorkerThread
			{
				get { return _workerThread; }
				set { _workerThread = value; }
			}

			public ChildStateEnum ChildState
			{
				get {return _childState;}
				set {_childState = value;}
			}

			/// <summary>
			/// Needs a non-empty location, since the first character is read; e.g. "site/a" gives
			/// "/site/a".
			/// </summary>
			public string ResourceLocation
			{
				get
				{
					string retVal = _resourceLocation;
					if (retVal[0] != '/')
					{
						retVal = "/" + retVal;
					}

					return retVal;
				}
			}

			/// <summary>
			/// Resolved once and cached. It logs into a new session and cuts the location up to and
			/// past the first occurrence of the site name, e.g. "mysite/proj/f" with site "mysite"
			/// gives "/proj/f". Any failure is swallowed and leaves null, so the next access
			/// retries.
			/// </summary>
			public IPPResource PPResource
			{
				
				get
				{
					if (_PPResource == null)
					{
						try
						{
							IPPSession session = new PPSession();
							session.LogIn(_login.UserName, _login.Password, _login.ActualUrl);
							string resPath = _resourceLocation;

							int ind = _resourceLocation.IndexOf(_login.SiteName);
							if (ind >= 0)
							{
								resPath = _resourceLocation.Substring(ind + _login.SiteName.Length);
							}

							if (resPath.Length == 0 || resPath[0] != '/') resPath = "/" + resPath;

							_PPResource = session.GetResource(resPath);
						}
						catch (Exception)	{}
					}

					return _PPResource;
				}
			}	

			public void FillInChildrensChildren()
			{
				// looks at the node and fills in children
				foreach (PPTreeNode child in this.Nodes)
				{
					child.FillInChildren(false);
				}
			}

			/// <summary>
			/// Acts only before a thread has started, so repeated selects on a queued node can
			/// still raise its priority. Documents are marked requested but never fetched.
			/// </summary>
			public void FillInChildren(bool bHighPriority)
			{
				// looks at the node and fills in children

				if (_childState == ChildStateEnum.ChildrenNotRequested	||
					_childState == ChildStateEnum.ChildrenRequested)
				{
					this._childState = ChildStateEnum.ChildrenRequested;

					// documents have no children
					if (_nodeType != PPResourceType.PPRESOURCETYPE_DOCUMENT)
					{
						_tree.GetNodeChildren(this, bHighPriority);
					}
				}
			}

			private void _AddTreeNodes(PPTreeNode[] newNodes)
			{
				foreach (PPTreeNode node in newNodes)
				{
					Nodes.Add(node);
				}
			}

			/// <summary>
			/// Runs on the worker thread. Child nodes are kept in _newNodeArray rather than added
			/// here, because the tree may only be changed on its UI thread.
			/// </summary>
			public void FillInChildrenThreadProc()
			{
				// this is in it's own thread.  Get the children (the expensive call),
				// and call the completion delegate back in the original thread

				try
				{
					Uri uriServerPath = new Uri(this._login.ActualUrl);
					
					string fullPath = this._BuildPath(uriServerPath.GetLeftPart(UriPartial.Authority), _resourceLocation);
					// need this to unlock the temporary variables - BUG IN .NET?
					Thread.Sleep(1);

					IPPScripting2 scripting = new PPScripting2Class();
					string folderContents = scripting.GetFolderContentsList(fullPath, _login.UserName, _login.Password);
					NodeData[] nodeDatas = this._ParseContentsList(folderContents);

					// for every node that was retrieved, create a new treenode
					string location;
					foreach (NodeData data in nodeDatas)
					{
						// With files hidden, only container types pass; an item mapped to folder
						// by PPType but absent from IsNonFileType is dropped.
						if (_bShowFiles || data.IsNonFileType())
						{
							location = this._BuildPath(_resourceLocation, data.DisplayName);
							_newNodeArray.Add(new PPTreeNode(_tree,
								location,
								data.DisplayName,
								_login,
								_bShowFiles,
								data.PPType));
						}
					}

					ProjectPointTree.GettingChildNodesCompleteDelegate del = new ProjectPointTree.GettingChildNodesCompleteDelegate(_tree.GettingChildNodesComplete);
					object[] objArray = {this};
					// Blocks the worker until the UI thread has finished
					// GettingChildNodesComplete.
					_tree.Invoke(del, objArray);
				}
				catch (Exception)
				{
					// A fetch that fails still completes, with no children, so the node ends Done
					// and its thread's slot goes to the next queued node. A tree whose handle is
					// gone takes no completion.
					try
					{
						_tree.Invoke(new ProjectPointTree.GettingChildNodesCompleteDelegate(_tree.GettingChildNodesComplete), new object[] {this});
					}
					catch (Exception)
					{ }
				}
			}

			/// <summary>
			/// Joins with a single slash unless left already ends in one: "a"+"b" and "a/"+"b" both
			/// give "a/b". An empty left throws.
			/// </summary>
			private string _BuildPath(string left, string right)
			{
				if (left[left.Length-1] != '/')
				{
					return left + "/" + right;
				}
				return left + right;
			}

			public void AddNewNodes()
			{
				// Set first, so later selects and expands of this node request nothing more.
				_childState = ChildStateEnum.Done;

				Log("Adding nodes to " + Text);

				// add the new nodes to the tree
				foreach (PPTreeNode node in _newNodeArray)
				{
					Nodes.Add(node);
				}
			}


			/// <summary>
			/// Every element named resource, at any depth, becomes one NodeData from its name and
			/// type attributes; a missing attribute reads as an empty string.
			/// </summary>
			private NodeData[] _ParseContentsList(string xml)
			{
				ArrayList list = new ArrayList();
				byte[] bytes = Encoding.Unicode.GetBytes(xml);
				MemoryStream	stream = new MemoryStream(bytes);				
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.DtdProcessing = DtdProcessing.Parse;
				settings.XmlResolver = null;
				XPathDocument	doc = new XPathDocument(XmlReader.Create(stream, settings));
				XPathNavigator	nav = doc.CreateNavigator();
				stream.Close();

				XPathNodeIterator iter = nav.Select("//resource");

				while(iter.MoveNext())
				{
					string name = iter.Current.GetAttribute("name", "");
					string type = iter.Current.GetAttribute("type", "");
					list.Add(new NodeData(name, type));
				}
				return (NodeData[])list.ToArray(typeof(NodeData));
			}

			private bool		   _bShowFiles;
			private ProjectPointTree     _tree;
			private PPResourceType _nodeType;
			/// <summary>
			/// Filled by the worker and read by AddNewNodes only after Invoke hands control to the
			/// UI thread.
			/// </summary>
			private ArrayList	   _newNodeArray = new ArrayList();
			private Thread         _workerThread;
			private ChildStateEnum _childState;
			private string	_resourceLocation = "";
			private ILogin _login;
			private IPPResource _PPResource;
		};

		internal class NodeData
		{
			public NodeData(string displayName, string resourceType)
			{
				_displayName = displayName;
				_resourceType = resourceType;
			}

			/// <summary>
			/// Type strings are compared lower-cased, so case in the listing does not matter.
			/// </summary>
			public bool IsNonFileType()
			{
				string resourceTypeLower = _resourceType.ToLower();
				if (resourceTypeLower == "buzzsaw.objects.site") return true;
				if (resourceTypeLower == "buzzsaw.objects.project") return true;
				if (resourceTypeLower == "buzzsaw.objects.folder") return true;
				if (resourceTypeLower == "buzzsaw.objects.documentset") return true;
				if (resourceTypeLower == "buzzsaw.objects.recordset") return true;
				if (resourceTypeLower == "buzzsaw.objects.workingset") return true;
				return false;
			}


			public PPResourceType PPType
			{
				get
				{
					string resourceTypeLower = _resourceType.ToLower();
					if (resourceTypeLower == "buzzsaw.objects.site") return PPResourceType.PPRESOURCETYPE_SITE;
					if (resourceTypeLower == "buzzsaw.objects.project") return PPResourceType.PPRESOURCETYPE_PROJECT;
					if (resourceTypeLower == "buzzsaw.objects.folder") return PPResourceType.PPRESOURCETYPE_FOLDER;
					if (resourceTypeLower == "buzzsaw.objects.formlog") return PPResourceType.PPRESOURCETYPE_FOLDER;
					if (resourceTypeLower == "buzzsaw.objects.documentset") return PPResourceType.PPRESOURCETYPE_DOCUMENTSET;
					if (resourceTypeLower == "buzzsaw.objects.recordset") return PPResourceType.PPRESOURCETYPE_RECORDSET;
					if (resourceTypeLower == "buzzsaw.objects.workingset") return PPResourceType.PPRESOURCETYPE_WORKINGSET;

					// Any unrecognised type string is treated as a document, which has no children
					// to fetch.
					return PPResourceType.PPRESOURCETYPE_DOCUMENT;
				}
			}

			public string DisplayName {get {return _displayName;}}
			public string ResourceType {get {return _resourceType;}}

			private string _displayName;
			private string _resourceType;
		};

		/// <summary>
		/// Receives a fraction from 0 to 1, not a percentage.
		/// </summary>
		public delegate void NodeLoadStatusDelegate(float percentDone);

// helper functions
		public static void Log(string s)
		{
			s = String.Format("({0}) {1}", DateTime.Now, s);
		}

	}
}
