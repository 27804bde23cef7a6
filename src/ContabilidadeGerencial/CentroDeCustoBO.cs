/*
 * A cost center business object with an optional unit id, capacity and produced quantity. All
 * three are nullable, so null means not filled in rather than zero, and setting null over null
 * raises no notification.
 */
using Infra.repositorios.repUtils;

namespace Domain.ContabilidadeGerencial
{
  public class CentroDeCustoBO : BasicBO
  {
    private int? idUnidade;
    public int? IdUnidade { get => idUnidade; set { if (idUnidade == value) return; idUnidade = value; OnPropertyChanged(PropertyNames.IdUnidade); } }

    private decimal? capacidade;
    public decimal? Capacidade { get => capacidade; set { if (capacidade == value) return; capacidade = value; OnPropertyChanged(PropertyNames.Capacidade); } }

    private decimal? quantidadeProduzida;
    public decimal? QuantidadeProduzida { get => quantidadeProduzida; set { if (quantidadeProduzida == value) return; quantidadeProduzida = value; OnPropertyChanged(PropertyNames.QuantidadeProduzida); } }
  }
}
