/// <summary>A diagnostic check: RunFirst collects, RunSecond analyses, RunThird writes the report.</summary>
public interface IPipeline
{
	void RunFirst();

	void RunSecond();

	void RunThird();
}
