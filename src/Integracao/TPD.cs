/*
 * Two string constants, Id and Repositorio, each valued as its own name.
 */
namespace Domain.Integracao
{
  public static class TPD
  {
    public const string Id = "Id";
    public const string Repositorio = "Repositorio";
  }
}
