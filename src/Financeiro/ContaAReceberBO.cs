using Infra.repositorios.repUtils;

namespace Domain.Financeiro
{
  public class ContaAReceberBO : BasicBO
  {
    private decimal valorRecebido;
    public decimal ValorRecebido { get => valorRecebido; set { if (valorRecebido == value) return; valorRecebido = value; OnPropertyChanged(PropertyNames.ValorRecebido); } }
  }
}
