using System.Collections.Generic;

namespace coa4u
{
	/// <summary>
	/// An instant action that, when started, calls a public method by name on the default target
	/// held by the BFActions singleton. Selector is the method name and Parameters the argument
	/// array, with null meaning no arguments. Start finds the method through reflection, logs the
	/// call and each parameter with its type, then invokes it. Clone and Reverse both make the same
	/// call again and pass along the same Parameters array reference.
	/// </summary>
	public class BFInvokeAction : ActionInstant 
	{
		
		private string Selector;
		private object[] Parameters;
				
		public BFInvokeAction()
		{			
		}
		
		public BFInvokeAction(string selector)
		{
			this.Selector = selector;
		}
		
		public BFInvokeAction(string selector, object[] targetParams)
		{
			this.Selector = selector;
			this.Parameters = targetParams;
		}
		
		public override ActionInstant Clone()
		{
			return new BFInvokeAction(Selector, Parameters);
		}
		
		public override ActionInstant Reverse()
		{
			return new BFInvokeAction(Selector, Parameters);
		}
		
		public override void Start () 
		{
			base.Start();
			
			System.Type type = BFSingleton<BFActions>.Instance.DefaultTarget.GetType();

			// GetMethod(string) finds only public methods. It returns null when none matches,
			// which makes Invoke throw, and it throws AmbiguousMatchException for overloaded
			// names.
			var metodo = type.GetMethod(this.Selector);

			if(this.Parameters != null) {
				UnityEngine.Debug.Log("InvokeAction with selector "+this.Selector+" Parameters "+this.Parameters);
				foreach(object p in this.Parameters) {
					UnityEngine.Debug.Log("Invoke param: "+p+" type "+(p == null ? null : p.GetType()));
				}
			}
			else {
				UnityEngine.Debug.Log("InvokeAction with selector "+this.Selector);
			}

			// Each parameter must fit the method's declared parameter type, or Invoke throws
			// ArgumentException.
			metodo.Invoke(BFSingleton<BFActions>.Instance.DefaultTarget, this.Parameters);
		}

		public override void LoadFromDictionary(Dictionary<string, object> dictionary, bool mirrored = false)
		{
			string selector = (string)dictionary[ActionsConstants.kActionAction];

			List<object> parameters = null;

			if(dictionary.ContainsKey(ActionsConstants.kActionParams)) {
				parameters = dictionary[ActionsConstants.kActionParams] as List<object> ;
			}

			this.Selector = selector;
			// A missing params key, or a value that isn't a list, leaves Parameters null, so the
			// method is called with no arguments.
			this.Parameters = parameters != null ? parameters.ToArray() : null;
		}
	}
}
