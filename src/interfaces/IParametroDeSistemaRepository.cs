/*
 * Reads a named system parameter as a string, an int or a bool.
 */
namespace Domain.interfaces
{
  public interface IParametroDeSistemaRepository
  {
    string ValorDeParametro(string nomeDoParametro);
    int ValorDeParametroAsInt(string nomeDoParametro);
    bool ValorDeParametroAsBool(string nomeDoParametro);
  }
}
