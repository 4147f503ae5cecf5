/// <summary>
/// Marks something that loads (a resource table, one resource) and reports to an
/// ImtLoadListener when done.
/// </summary>
public interface ImtLoadable {
}
