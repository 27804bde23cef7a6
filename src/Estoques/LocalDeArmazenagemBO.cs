/*
 * Holds a storage location's attributes, the nullable ints CodigoNuntec and IdUnidadeDeNegocio and
 * the bool ArmazenaCombustivel; each setter returns early on an unchanged value, so
 * OnPropertyChanged fires, with that property's PropertyNames entry, only on a real change.
 */
using Infra.repositorios.repUtils;

namespace Domain.Estoques
{
  public class LocalDeArmazenagemBO : BasicBO
  {
    private int? codigoNuntec;
    public int? CodigoNuntec { get => codigoNuntec; set { if (codigoNuntec == value) return; codigoNuntec = value; OnPropertyChanged(PropertyNames.CodigoNuntec); } }

    private bool armazenaCombustivel;
    public bool ArmazenaCombustivel { get => armazenaCombustivel; set { if (armazenaCombustivel == value) return; armazenaCombustivel = value; OnPropertyChanged(PropertyNames.ArmazenaCombustivel); } }

    private int? idUnidadeDeNegocio;
    public int? IdUnidadeDeNegocio { get => idUnidadeDeNegocio; set { if (idUnidadeDeNegocio == value) return; idUnidadeDeNegocio = value; OnPropertyChanged(PropertyNames.IdUnidadeDeNegocio); } }
  }
}
