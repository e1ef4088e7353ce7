/*
 * An empty class with no fields, properties or behavior.
 */
namespace Common.Models {
	public class Unspecified {
	}
}
