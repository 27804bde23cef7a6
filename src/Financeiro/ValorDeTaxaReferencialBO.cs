/*
 * Holds one reference-rate value (rate id, reference date, amount) whose setters call
 * NotificaPropriedadeAlterada only on a real change.
 */
using System;
using Recursos.Enums;
using Recursos;
using System.Data.Linq;
using Taxas = DataTransfer.DTO.ValoresDeTaxaReferencialDTO;
namespace Domain.Financeiro
{
    public class ValorDeTaxaReferencialBO : BasicBO
    {
        private int m_IdTaxa;
        public int IdTaxa
        {
            get { return m_IdTaxa; }
            set
            {
                // Setting the same id again, such as 5 when it is already 5, returns before any
                // notification.
                if (m_IdTaxa == value)
                    return;

                m_IdTaxa = value;
                NotificaPropriedadeAlterada(Atributos.IdTaxa);
            }
        }

        private DateTime m_DataDeReferencia;
        public DateTime DataDeReferencia
        {
            get { return m_DataDeReferencia; }
            set
            {
                // DateTime.Equals compares ticks only, so a value differing just in Kind counts as
                // unchanged.
                if (DateTime.Equals(m_DataDeReferencia, value))
                    return;

                m_DataDeReferencia = value;
                NotificaPropriedadeAlterada(Atributos.DataDeReferencia);
            }
        }

        private decimal m_Valor;
        public decimal Valor
        {
            get { return m_Valor; }
            set
            {
                // Decimal equality ignores scale, so 1.0 replacing 1.00 raises nothing and keeps
                // the old scale.
                if (decimal.Equals(m_Valor, value))
                    return;

                m_Valor = value;
                NotificaPropriedadeAlterada(Atributos.Valor);
            }
        }

        /// <summary>
        /// Copies through the setters, so only fields that differ notify, in the order date, id,
        /// value.
        /// </summary>
        public void Atualiza(Taxas.ValorDTO valorDTO)
        {
            DataDeReferencia = valorDTO.DataDeReferencia;
            IdTaxa = valorDTO.IdTaxa;
            Valor = valorDTO.Valor;
        }
    }
}
