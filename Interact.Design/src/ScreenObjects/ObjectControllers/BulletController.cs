/*
 * Shares one list of bullet RTF strings across the text objects on a slide whose template type is
 * a bullet template, visiting them in ScreenObjects order. GatherBullets collects each object's
 * bullets into the list. DistributeBullets sets each object's capacity, start index and bullet
 * type, and RegenerateObjects gives each object its slice of the list. The list is state shared by
 * these calls: the last two refill it only when it is empty. RedistributeBullets runs all three in
 * that order, starting from a fresh gather.
 */
using System;
using System.Collections.Generic;



namespace Interact.Design.ScreenObjects.ObjectControllers
{
    public class BulletController
    {
        #region Instance Fields

        private Slide slide;
        /// <summary>
        /// Bullets from all bullet text objects, joined in slide order. Positions in this list
        /// match the BulletStartIndex values that DistributeBullets assigns.
        /// </summary>
        private List<String> bulletRTFs = new List<String>();

        #endregion Instance Fields
        #region Constructors

        public BulletController(Slide aSlide)
        {
            this.slide = aSlide;            
        }
        #endregion Constructors

        #region Public Properties

        public Slide Slide
        {
            get { return this.slide; }
            set { this.slide = value; }
        }        

        public List<String> BulletRTFs
        {
            get { return this.bulletRTFs; }
            set { this.bulletRTFs = value; }
        }

        /// <summary>
        /// Recounted on every read by scanning the slide's objects.
        /// </summary>
        public int CountBulletTextObjects
        {
            get
            {
                int bullCap = 0;
                foreach (ScreenObject so in this.slide.ScreenObjects)
                {
                    if (so is ScreenObjectText)
                    {
                        ScreenObjectText sot = ((ScreenObjectText)so);
                        if (TextConfigWidget.IsBulletTemplateType(sot.TemplateType))
                            ++bullCap;
                    }
                }
                return bullCap;
            }
        }

        #endregion Public Properties

        #region Public Methods

        public void GatherBullets()
        {
            // Cleared first so that repeated calls do not add the same bullets again.
            this.bulletRTFs.Clear();            
            foreach (ScreenObject so in this.slide.ScreenObjects)
            {
                if (so is ScreenObjectText)
                {
                    ScreenObjectText sot = ((ScreenObjectText)so);
                    if (TextConfigWidget.IsBulletTemplateType(sot.TemplateType))
                    {
                        List<String> soBullets = sot.GetRtfBullets();
                        this.bulletRTFs.AddRange(soBullets);
                    }
                }
            }
        }

        public void DistributeBullets()
        {
            // A list left from an earlier call is reused as it is, so edits made to the objects
            // since then are ignored unless the list is empty.
            if (this.bulletRTFs.Count == 0)
                GatherBullets();
            int bullCap = CountBulletTextObjects;
            if (bullCap == 0)
                return;
            // Each object receives at least one bullet, so having fewer bullets than objects is
            // rejected. For example, 2 bullets over 3 objects throws.
            if (bullCap > this.bulletRTFs.Count)
                throw new Exception("There are not enough bullets to distribute");

            // Every object except the last gets the quotient, and the last one also takes the
            // leftover bullets. For example, 7 bullets over 3 objects gives 2, 2 and 2+1=3, so
            // bullRemainder holds the last object's full capacity.
            int bullQuotient = this.bulletRTFs.Count / bullCap;
            int bullRemainder = bullQuotient + this.bulletRTFs.Count % bullCap;

            int c = 0;
            int bullNumber = 1;
            BulletType bulType = BulletType.Hollow;

            foreach (ScreenObject so in this.slide.ScreenObjects)
            {
                if (so is ScreenObjectText)
                {
                    ScreenObjectText sot = ((ScreenObjectText)so);
                    if (TextConfigWidget.IsBulletTemplateType(sot.TemplateType))
                    {
                        if (c != bullCap - 1)
                            sot.BulletsCapacity = bullQuotient;
                        else
                            sot.BulletsCapacity = bullRemainder;

                        // The first object's bullet type is copied onto every later object, so
                        // they all share one style.
                        if (c != 0)
                            sot.BulletType = bulType;
                        else
                            bulType = sot.BulletType;

                        // Start indexes follow on from the earlier capacities: capacities of 2, 2
                        // and 3 give start indexes 0, 2 and 4.
                        sot.BulletStartIndex = bullNumber - 1;
                        bullNumber += sot.BulletsCapacity;                        
                        ++c;
                    }
                }
            }            
        }

        public void RegenerateObjects()
        {
            if (this.bulletRTFs.Count == 0)
                GatherBullets();
            int bullCap = CountBulletTextObjects;
            if (bullCap == 0)
                return;
            if (bullCap > this.bulletRTFs.Count)
                throw new Exception("There are not enough bullets to distribute");

            int sumCap = 0;
            int objCap = 0;

            foreach (ScreenObject so in this.slide.ScreenObjects)
            {
                if (so is ScreenObjectText)
                {
                    ScreenObjectText sot = ((ScreenObjectText)so);
                    if (TextConfigWidget.IsBulletTemplateType(sot.TemplateType))
                    {
                        // When the loop ends, objCap holds the capacity of the last object.
                        objCap = sot.BulletsCapacity;
                        sumCap += objCap;
                    }
                }
            }
            // Throws when the objects before the last already use every bullet and the last would
            // get none. For example, capacities 3, 4 and 2 with 7 bullets give 9-2=7, which
            // throws.
            if (sumCap - objCap >= this.bulletRTFs.Count)
                throw new Exception("Not all objects will receive a bullet with the current distribution");

            int bulInd = 0;
            foreach (ScreenObject so in this.slide.ScreenObjects)
            {
                if (so is ScreenObjectText)
                {
                    ScreenObjectText sot = ((ScreenObjectText)so);
                    if (TextConfigWidget.IsBulletTemplateType(sot.TemplateType))
                    {
                        // Takes as many items as the object's capacity, starting at bulInd. If the
                        // capacities add up to more than the list holds, GetRange throws for the
                        // object that runs past the end.
                        List<String> bullets = this.bulletRTFs.GetRange(bulInd, sot.BulletsCapacity);
                        sot.SetBullets(bullets);
                        bulInd += sot.BulletsCapacity;
                    }
                }
            }            
        }

        public void RedistributeBullets()
        {
            // Gathering first means the next two steps work on the slide's current bullets instead
            // of a list left over from an earlier call.
            GatherBullets();
            DistributeBullets();
            RegenerateObjects();
        }

        #endregion Public Methods
    }
}
