/*
 * Defines a one-method contract for objects that return an integer counter value.
 */
using System.Dynamic;

namespace ClrFacade
{
	public interface ITestObject
	{
		int GetCurrentCounter();
	}
}
