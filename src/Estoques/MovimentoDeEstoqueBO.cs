/*
 * Records one stock movement: its timestamps, item, location and optional lot, source record,
 * document number and Natureza, units, and the quantities and amounts moved. The class only stores
 * these values and derives none of them from another. Each setter skips an unchanged value, so
 * OnPropertyChanged fires once per real change and assigning the same value again raises nothing.
 */
using System;
using Infra.repositorios.repUtils;

namespace Domain.Estoques
{
  public class MovimentoDeEstoqueBO : BasicBO
  {
    private DateTime dataEHora;
    public DateTime DataEHora { get => dataEHora; set { if (dataEHora == value) return; dataEHora = value; OnPropertyChanged(PropertyNames.DataEHora); } }

    private DateTime dataReferencia;
    /// <summary>
    /// Kept apart from DataEHora, so the moment of the entry and the date it counts for may differ;
    /// nothing here compares them.
    /// </summary>
    public DateTime DataReferencia { get => dataReferencia; set { if (dataReferencia == value) return; dataReferencia = value; OnPropertyChanged(PropertyNames.DataReferencia); } }

    private string historico;
    /// <summary>
    /// Strings compare by value, so assigning equal text raises no notification, while null and
    /// empty count as different values.
    /// </summary>
    public string Historico { get => historico; set { if (historico == value) return; historico = value; OnPropertyChanged(PropertyNames.Historico); } }

    private int idItem;
    public int IdItem { get => idItem; set { if (idItem == value) return; idItem = value; OnPropertyChanged(PropertyNames.IdItem); } }

    private int idLocal;
    public int IdLocal { get => idLocal; set { if (idLocal == value) return; idLocal = value; OnPropertyChanged(PropertyNames.IdLocal); } }

    private int? idLote;
    /// <summary>
    /// Null means no lot; the non-nullable ids around it read 0 when never set.
    /// </summary>
    public int? IdLote { get => idLote; set { if (idLote == value) return; idLote = value; OnPropertyChanged(PropertyNames.IdLote); } }

    private int idOrigem;
    /// <summary>
    /// Paired with Origem; the two are not checked against each other here.
    /// </summary>
    public int IdOrigem { get => idOrigem; set { if (idOrigem == value) return; idOrigem = value; OnPropertyChanged(PropertyNames.IdOrigem); } }

    private string origem;
    public string Origem { get => origem; set { if (origem == value) return; origem = value; OnPropertyChanged(PropertyNames.Origem); } }

    private string numeroDocumento;
    public string NumeroDocumento { get => numeroDocumento; set { if (numeroDocumento == value) return; numeroDocumento = value; OnPropertyChanged(PropertyNames.NumeroDocumento); } }

    private string natureza;
    public string Natureza { get => natureza; set { if (natureza == value) return; natureza = value; OnPropertyChanged(PropertyNames.Natureza); } }

    private int idUnidadeDeMedida;
    public int IdUnidadeDeMedida { get => idUnidadeDeMedida; set { if (idUnidadeDeMedida == value) return; idUnidadeDeMedida = value; OnPropertyChanged(PropertyNames.IdUnidadeDeMedida); } }

    private int idUnidadeDeVolume;
    public int IdUnidadeDeVolume { get => idUnidadeDeVolume; set { if (idUnidadeDeVolume == value) return; idUnidadeDeVolume = value; OnPropertyChanged(PropertyNames.IdUnidadeDeVolume); } }

    private decimal multiplo;
    /// <summary>
    /// Multiplo, NumeroDeVolumes and Quantidade are independent, so setting one recomputes nothing:
    /// 3 volumes with Multiplo 25 leave Quantidade at whatever was last set, not 75.
    /// </summary>
    public decimal Multiplo { get => multiplo; set { if (multiplo == value) return; multiplo = value; OnPropertyChanged(PropertyNames.Multiplo); } }

    private decimal numeroDeVolumes;
    public decimal NumeroDeVolumes { get => numeroDeVolumes; set { if (numeroDeVolumes == value) return; numeroDeVolumes = value; OnPropertyChanged(PropertyNames.NumeroDeVolumes); } }

    private decimal quantidade;
    /// <summary>
    /// Decimal equality ignores trailing zeros, so changing 1.0 to 1.00 raises no notification.
    /// </summary>
    public decimal Quantidade { get => quantidade; set { if (quantidade == value) return; quantidade = value; OnPropertyChanged(PropertyNames.Quantidade); } }

    private decimal valor;
    public decimal Valor { get => valor; set { if (valor == value) return; valor = value; OnPropertyChanged(PropertyNames.Valor); } }

    private decimal custoMedio;
    public decimal CustoMedio { get => custoMedio; set { if (custoMedio == value) return; custoMedio = value; OnPropertyChanged(PropertyNames.CustoMedio); } }

    private int idUsuario;
    public int IdUsuario { get => idUsuario; set { if (idUsuario == value) return; idUsuario = value; OnPropertyChanged(PropertyNames.IdUsuario); } }
  }
}
