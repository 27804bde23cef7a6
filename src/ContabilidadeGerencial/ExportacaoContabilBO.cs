/*
 * Holds the figures of one accounting export as change-notifying properties on a BasicBO: the
 * company, when the export ran, the covered date range, the target system name, the entry count
 * and the total value. Each setter returns early when the new value equals the stored one, so
 * OnPropertyChanged fires only on a real change. Atualiza copies all seven values from an
 * ExportacaoContabilDTO and raises notifications just for those that differ.
 */
using System;
using Infra.repositorios.repUtils;

namespace Domain.ContabilidadeGerencial
{
  public class ExportacaoContabilBO : BasicBO
  {
    private int _idEmpresa;
    public int IdEmpresa
    {
      get { return this._idEmpresa; }
      set
      {
        if (this._idEmpresa == value)
          return;

        this._idEmpresa = value;

        this.OnPropertyChanged(PropertyNames.IdEmpresa);
      }
    }

    private DateTime _dataDeRealizacao;
    public DateTime DataDeRealizacao
    {
      get { return this._dataDeRealizacao; }
      set
      {
        if (this._dataDeRealizacao == value)
          return;

        this._dataDeRealizacao = value;

        this.OnPropertyChanged(PropertyNames.DataDeRealizacao);
      }
    }

    private DateTime _dataInicial;
    public DateTime DataInicial
    {
      get { return this._dataInicial; }
      set
      {
        if (this._dataInicial == value)
          return;

        this._dataInicial = value;

        this.OnPropertyChanged(PropertyNames.DataInicial);
			}
		}

    private DateTime _dataFinal;
    public DateTime DataFinal
    {
      get { return this._dataFinal; }
      set
      {
        if (this._dataFinal == value)
          return;

        this._dataFinal = value;

        this.OnPropertyChanged(PropertyNames.DataFinal);
			}
		}

    private string _sistemaDeContabilidade;
    public string SistemaDeContabilidade
    {
      get { return this._sistemaDeContabilidade; }
      set
      {
        // Ordinal comparison, so a change in letter case alone counts as a change; null against
        // null counts as equal and raises nothing.
        if (string.Equals(this._sistemaDeContabilidade, value, StringComparison.Ordinal))
          return;

        this._sistemaDeContabilidade = value;

        this.OnPropertyChanged(PropertyNames.SistemaDeContabilidade);
      }
    }

    private int _numeroDeLancamentos;
    public int NumeroDeLancamentos
    {
      get { return this._numeroDeLancamentos; }
      set
      {
        if (this._numeroDeLancamentos == value)
          return;

        this._numeroDeLancamentos = value;

        this.OnPropertyChanged(PropertyNames.NumeroDeLancamentos);
      }
    }

    private decimal _valorTotal;
    public decimal ValorTotal
    {
      get { return this._valorTotal; }
      set
      {
        // Decimal equality compares numerically, so replacing 1.0M with 1.00M raises no
        // notification.
        if (this._valorTotal == value)
          return;

        this._valorTotal = value;

        this.OnPropertyChanged(PropertyNames.ValorTotal);
      }
    }

    /// <summary>
    /// Copies every field from the DTO; unlike LoteDeEstoqueBO.Atualiza and
    /// UnidadeDeNegocioBO.Atualiza, it leaves TimeStamp untouched.
    /// </summary>
    public void Atualiza(DataTransfer.DTO.ExportacaoContabilDTO exportacaoDTO)
    {
      // A null DTO throws NullReferenceException here, before any property has changed.
      this.DataDeRealizacao = exportacaoDTO.DataDeRealizacao;
      this.DataFinal = exportacaoDTO.DataFinal;
      this.DataInicial = exportacaoDTO.DataInicial;
      this.IdEmpresa = exportacaoDTO.IdEmpresa;
      this.NumeroDeLancamentos = exportacaoDTO.NumeroDeLancamentos;
      this.SistemaDeContabilidade = exportacaoDTO.SistemaDeContabilidade;
      this.ValorTotal = exportacaoDTO.ValorTotal;
    }
  }
}
