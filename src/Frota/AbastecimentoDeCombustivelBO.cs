/*
 * Records one fuel fill-up: when it happened and the date it is booked to, the hour-meter or
 * odometer reading, and the quantity. Integer ids link it to the agricultural year, stock item,
 * fixed-asset item, storage location, user, operation and operator, and an origin name and id
 * complete it. Each setter compares before assigning and raises a change notice only on a real
 * change.
 */
using System;
using Infra.repositorios.repUtils;

namespace Domain.Frota
{
  public class AbastecimentoDeCombustivelBO : BasicBO
  {
    private DateTime dataEHora;
    public DateTime DataEHora { get => dataEHora; set { if (dataEHora == value) return; dataEHora = value; OnPropertyChanged(PropertyNames.DataEHora); } }

    private DateTime dataReferencia;
    public DateTime DataReferencia { get => dataReferencia; set { if (dataReferencia == value) return; dataReferencia = value; OnPropertyChanged(PropertyNames.DataReferencia); } }

    /// <summary>
    /// One decimal field serves for either an hour-meter or an odometer reading; nothing here
    /// records which one it is.
    /// </summary>
    private decimal horimetroOdometro;
    public decimal HorimetroOdometro { get => horimetroOdometro; set { if (horimetroOdometro == value) return; horimetroOdometro = value; OnPropertyChanged(PropertyNames.HorimetroOdometro); } }

    private int idAnoAgricola;
    public int IdAnoAgricola { get => idAnoAgricola; set { if (idAnoAgricola == value) return; idAnoAgricola = value; OnPropertyChanged(PropertyNames.IdAnoAgricola); } }

    private int idItemDeEstoque;
    public int IdItemDeEstoque { get => idItemDeEstoque; set { if (idItemDeEstoque == value) return; idItemDeEstoque = value; OnPropertyChanged(PropertyNames.IdItemDeEstoque); } }

    private int idItemDeImobilizado;
    public int IdItemDeImobilizado { get => idItemDeImobilizado; set { if (idItemDeImobilizado == value) return; idItemDeImobilizado = value; OnPropertyChanged(PropertyNames.IdItemDeImobilizado); } }

    private int idLocalDeArmazenagem;
    public int IdLocalDeArmazenagem { get => idLocalDeArmazenagem; set { if (idLocalDeArmazenagem == value) return; idLocalDeArmazenagem = value; OnPropertyChanged(PropertyNames.IdLocalDeArmazenagem); } }

    /// <summary>
    /// IdOperacao and IdOperador are nullable, so null stays distinct from 0. Assigning null twice
    /// raises no second notice, since two nulls compare equal.
    /// </summary>
    private int? idOperacao;
    public int? IdOperacao { get => idOperacao; set { if (idOperacao == value) return; idOperacao = value; OnPropertyChanged(PropertyNames.IdOperacao); } }

    private int? idOperador;
    public int? IdOperador { get => idOperador; set { if (idOperador == value) return; idOperador = value; OnPropertyChanged(PropertyNames.IdOperador); } }

    /// <summary>
    /// Origem and IdOrigem are stored independently; no check here ties one to the other.
    /// </summary>
    private int idOrigem;
    public int IdOrigem { get => idOrigem; set { if (idOrigem == value) return; idOrigem = value; OnPropertyChanged(PropertyNames.IdOrigem); } }

    private int idUsuario;
    public int IdUsuario { get => idUsuario; set { if (idUsuario == value) return; idUsuario = value; OnPropertyChanged(PropertyNames.IdUsuario); } }

    private string origem;
    public string Origem { get => origem; set { if (origem == value) return; origem = value; OnPropertyChanged(PropertyNames.Origem); } }

    private decimal quantidade;
    public decimal Quantidade { get => quantidade; set { if (quantidade == value) return; quantidade = value; OnPropertyChanged(PropertyNames.Quantidade); } }
  }
}
