/*
 * Wraps a delegate as an ActionInstant that calls it once when started, either with no arguments
 * or with a fixed receiver and an optional parameter array.
 */
using System;
using UnityEngine;


namespace coa4u
{
	public class BFActionCallBlock : ActionInstant
	{
		Action Block;

		public BFActionCallBlock()
		{
		}
		public BFActionCallBlock(Action theBlock)
		{
			Block = theBlock;
		}
		override public ActionInstant Clone()
		{
			return new BFActionCallBlock(Block);
		}
		/// <summary>
		/// Reversing yields an identical copy, so a reversed sequence still runs the same block.
		/// </summary>
		override public ActionInstant Reverse()
		{
			return new BFActionCallBlock(Block);
		}
		override public void Start(){
			base.Start();	
			Block();
		
		}
	}







	public class BFActionCallBlock<T> : ActionInstant
	{
		object[] Parameters;
		T Receiver;
		Action<T,object[]> Block;

		public BFActionCallBlock()
		{
		}
		public BFActionCallBlock(T theReceiver, Action<T> theBlock)
		{
			Receiver = theReceiver;
			// Adapts a one-argument block to the two-argument form; Parameters stays null and is
			// ignored.
			Block = delegate(T r,object[] p) {
				theBlock(r);
			};
		}		
		public BFActionCallBlock(T theReceiver, Action<T,object[]> theBlock)
		{
			Receiver = theReceiver;
			Block = theBlock;
		}
		public BFActionCallBlock(T theReceiver, Action<T,object[]> theBlock, object[] theParameter)
		{
			Receiver = theReceiver;
			Block = theBlock;
			Parameters = theParameter;
		}
		override public ActionInstant Clone()
		{
			// The clone shares the same receiver, block and parameter array reference.
			return new BFActionCallBlock<T>(Receiver,Block,Parameters);
		}
		override public ActionInstant Reverse()
		{
			return new BFActionCallBlock<T>(Receiver,Block,Parameters);
		}
		override public void Start(){
			base.Start();	
			Block(Receiver,Parameters);	
		}
	}
}
