namespace Domain.interfaces
{
  public interface IParametroDeSistemaRepository
  {
    int ValorDeParametroAsInt(string nomeDoParametro);
  }
}
