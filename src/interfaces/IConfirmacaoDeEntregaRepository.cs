using Domain.Vendas;

namespace Domain.interfaces
{
  public interface IConfirmacaoDeEntregaRepository
  {
    // A confirmação de entrega da nota; null quando não há.
    ConfirmacaoDeEntregaBO ConsultaConfirmacaoDaNota(int idNota);
  }
}
