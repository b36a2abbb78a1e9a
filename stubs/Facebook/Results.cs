// Stands in for the Facebook SDK for Unity (Facebook.Unity): the results handed to callbacks.
namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
	}

	class Result : ILoginResult, IAppRequestResult
	{
		public Result(string error)
		{
			Error = error;
		}

		public string Error { get; private set; }

		public bool Cancelled { get { return false; } }
	}
}
