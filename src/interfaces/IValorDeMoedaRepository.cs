using Domain.Financeiro;

namespace Domain.interfaces
{
  public interface IValorDeMoedaRepository
  {
    // A cotação mais recente da moeda; null quando não há.
    ValorDeMoedaBO ConsultaUltimoValor(int idMoeda);
  }
}
