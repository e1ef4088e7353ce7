/*
 * Builds request path strings whose query options follow OData's $-prefixed syntax. Each argument
 * type renders one option without its leading '$', and RENTADEXRequest.ToString joins them after
 * the query. Skip and Top look up the single matching argument in the list, so setting either
 * again updates that argument rather than adding a second one. Disposing a request disposes each
 * non-null argument in its list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ViewModels;

namespace Common.WebService
{
	public abstract class RENTADEXArgument : Disposable
	{
		protected RENTADEXArgument()
		{
		}
	}

	public class InlineCountArgument : RENTADEXArgument
	{
		public InlineCountArgument(bool shouldCountAllPages = true)
		{
			_shouldCountAllPages = shouldCountAllPages;
		}
		bool _shouldCountAllPages;

		public override string ToString()
		{
			// Renders either "inlinecount=allpages" or "inlinecount=none".
			return "inlinecount=" + (_shouldCountAllPages ? "allpages" : "none");
		}
	}

	public class TopArgument: RENTADEXArgument
	{
		public TopArgument(int top)
		{
			Top = top;
		}

		public int Top { get; set; }

		public override string ToString()
		{
			return $"top={Top}";
		}
	}

	public class SkipArgument : RENTADEXArgument
	{
		public SkipArgument(int skip)
		{
			Skip = skip;
		}

		public int Skip { get; set; }

		public override string ToString()
		{
			return $"skip={Skip}";
		}
	}

	public class FilterArgument: RENTADEXArgument, IEnumerable<Filter>
	{
		public FilterArgument() : this(System.Linq.Enumerable.Empty<Filter>())
		{
		}

		public FilterArgument(IEnumerable<Filter> filters)
		{
			// Filters are combined with "and" unless the caller sets another word such as "or".
			Separator = "and";
			this.Arguments = filters.ToList();
		}

		public List<Filter> Arguments { get; set; }

		public string Separator { get; set; }

		public IEnumerator<Filter> GetEnumerator()
		{
			return Arguments?.GetEnumerator();
		}

		public override string ToString()
		{
			// With no filters the option renders as an empty string.
			if (Arguments?.Any() != true)
			{
				return string.Empty;
			}

			// Filters "Name eq 'x'" and "Age gt 3" with the default separator give "filter=Name eq
			// 'x' and Age gt 3".
			return $"filter=" + string.Join(" " + Separator + " ", Arguments);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

		~FilterArgument()
		{
			Arguments = null;
		}
	}

	public class Filter
	{
		public Filter()
		{
		}

		public Filter(string property, string operate, string value) : this()
		{
			Property = property;
			Operator = operate;
			Value = value;
		}

		public string Property { get; set; }

		public string Operator { get; set; }

		public string Value { get; set; }

		public string Explicit { get; set; }

		public override string ToString()
		{
			// A non-null Explicit text is used verbatim and the three parts are ignored.
			return Explicit ?? $"{ Property } {Operator} {Value}";
		}
	}

	public class SelectArgument: RENTADEXArgument
	{
		public SelectArgument(params string[] args)
		{
			this.Arguments = new List<string>(args);
		}

		public List<string> Arguments { get; private set; }

		public override string ToString()
		{
			if (Arguments?.Any() != true)
			{
				return string.Empty;
			}

			return $"select=" + string.Join(",", Arguments);
		}

		~SelectArgument()
		{
			this.Arguments = null;
		}
	}

	public class ExpandArguments: RENTADEXArgument
	{
		public ExpandArguments()
		{
			Arguments = new List<string>();
		}

		public List<string> Arguments { get; set; }

		public override string ToString()
		{
			if (Arguments?.Any() != true)
			{
				return string.Empty;
			}

			return $"expand=" + string.Join(",", Arguments);
		}

		~ExpandArguments()
		{
			Arguments = null;
		}
	}

	public class OrderByArgument : RENTADEXArgument
	{
		public string Property { get; set; }

		public override string ToString()
		{
			return $"orderby=" + Property;
		}
	}

	public class RENTADEXRequest : Disposable
	{
		private const string ServicePath = "service/api/";

		public const string SendIntegrationString = "ALWAYS_SEND_TO_INTEGRATION";

		public RENTADEXRequest(string query)
		{
			IsService = true;
			Query = query;
			Arguments = new List<RENTADEXArgument>();
		}

		public bool ShouldPerformDisposeAfterSend { get; set; } = true;

		public bool HasFilterInQueryString
		{
			get
			{
				// Looks only at the raw Query text, not at any FilterArgument in Arguments.
				return this.Query.Contains("$filter=");
			}
		}

		public bool IsService { get; set; }

		public int Skip
		{
			get
			{
				// Reads 0 when the list holds no SkipArgument.
				return (Arguments.FirstOrDefault(x => x is SkipArgument) as SkipArgument)?.Skip ?? 0;
			}

			set
			{
				// Reuses the first SkipArgument found, so the list keeps at most one created
				// through this setter.
				var skip = Arguments.FirstOrDefault(x => x is SkipArgument) as SkipArgument;
				if (skip is null)
				{
					Arguments.Add(new SkipArgument(value));
				}
				else
				{
					skip.Skip = value;
				}
			}
		}

		public int Top
		{
			get
			{
				// Reads 0 when the list holds no TopArgument.
				return (Arguments.FirstOrDefault(x => x is TopArgument) as TopArgument)?.Top ?? 0;
			}

			set
			{
				var top = Arguments.FirstOrDefault(x => x is TopArgument) as TopArgument;
				if (top is null)
				{
					Arguments.Add(new TopArgument(value));
				}
				else
				{
					top.Top = value;
				}
			}
		}

		public string Query { get; set; }

		public List<RENTADEXArgument> Arguments { get; set; }

		public override string ToString()
		{
			var builder = string.Empty;
			if (IsService)
			{
				builder += ServicePath;
			}

			builder += Query;

			if (Arguments?.Any() == true)
			{
				// Arguments render in list order. Query "items?x=1" with Top = 10 set before Skip
				// = 20 gives "service/api/items?x=1&$top=10&$skip=20", and "items" alone gives
				// "service/api/items?$top=10&$skip=20".
				builder += builder.Contains("?") ? "&$" : "?$";
				builder += string.Join("&$", Arguments);
			}

			return builder;
		}

		protected override void ReleaseManagedResources()
		{
			if (Arguments?.Any() == true)
			{
				foreach (var item in Arguments)
				{
					// Null entries in the list are skipped; base release runs afterwards.
					item?.Dispose();
				}
			}

			base.ReleaseManagedResources();
		}
	}
}
